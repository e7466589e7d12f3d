using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class VideoCC : MonoBehaviour
{
    private void OnDisable()
    {
        if (transform.GetComponent<UnityEngine.Video.VideoPlayer>() != null && transform.GetComponent<UnityEngine.Video.VideoPlayer>().targetTexture != null)
        {
            transform.GetComponent<UnityEngine.Video.VideoPlayer>().targetTexture.Release();
        }
    }
    private void OnDestroy()
    {
        if (transform.GetComponent<UnityEngine.Video.VideoPlayer>() != null && transform.GetComponent<UnityEngine.Video.VideoPlayer>().targetTexture != null)
        {
            transform.GetComponent<UnityEngine.Video.VideoPlayer>().targetTexture.Release();
        }
    }
}
