using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class OtherMoveManager : Singleton<OtherMoveManager>
{
    public Vector3 MoveDelta()
    {
        return new Vector3(ConveyorManager.Instance.CurSpeed, 0) * Time.deltaTime;
    }
    public Vector3 MoveDeltaFixed()
    {
        return new Vector3(ConveyorManager.Instance.CurSpeed, 0) * Time.fixedDeltaTime;
    }
}
