/*
 * Parallax layer: each frame the object moves by the camera's movement since the last frame,
 * scaled per axis by AmendParame; e.g. a camera step of 1 on x with AmendParame.x 0.5 moves it
 * 0.5.
 */
using UnityEngine;
using DG.Tweening;
public class SceneFollowTool : MonoBehaviour
{
    [Header("修正系数:系数越大，修正幅度越大，代表所在图层距离相机越远")]
    public Vector2 AmendParame;
    private Vector3 m_CameraLastFramePos;
    void Start()
    {
        m_CameraLastFramePos = Camera.main.transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 disVector = Camera.main.transform.position - m_CameraLastFramePos;
        m_CameraLastFramePos = Camera.main.transform.position;
        // Steps under 0.002 are dropped, not added up, because the last position was already
        // updated above.
        if (disVector.magnitude < 0.002f)
        {
            return;
        }
        transform.position += new Vector3(disVector.x * AmendParame.x, disVector.y * AmendParame.y);
    }
}
