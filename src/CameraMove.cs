/*
 * Each LateUpdate moves the main camera, not this object, by the Horizontal and Vertical input
 * axes scaled by MoveSpeed and frame time.
 */
using UnityEngine;

/// <summary>
/// 相机移动
/// </summary>
public class CameraMove : MonoBehaviour
{
    [FieldName("移动速度"), SerializeField]
    public float MoveSpeed;

    void LateUpdate()
    {
        // Translate works in the camera's local space; with MoveSpeed 5, a full axis and a 0.02 s
        // frame, the camera moves 0.1 units.
        Camera.main.transform.Translate(new Vector3(Input.GetAxis("Horizontal") * MoveSpeed * Time.deltaTime, Input.GetAxis("Vertical") * MoveSpeed * Time.deltaTime, 0));

    }
}
