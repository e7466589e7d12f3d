/*
 * Parallax driven by Target rather than the camera. Each frame the object moves by Target's
 * movement, scaled per axis by AmendParame. Target must be assigned before Start.
 */
using UnityEngine;
using DG.Tweening;
public class SceneFollowTool1 : MonoBehaviour
{
    [Header("修正系数:系数越大，修正幅度越大，代表所在图层距离相机越远")]
    public Vector2 AmendParame;
    [FieldName("追踪目标")]
    public Transform Target;
    private Vector3 m_CameraLastFramePos;

    private void Start()
    {
        m_CameraLastFramePos = Target.position;
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 disVector = Target.position - m_CameraLastFramePos;
        m_CameraLastFramePos =Target.position;
        // Steps under 0.002 are ignored, and the stored position has already been moved on.
        if (disVector.magnitude < 0.002f)
        {
            return;
        }
        transform.position += new Vector3(disVector.x * AmendParame.x, disVector.y * AmendParame.y);
    }
}
