/*
 * Moves the object by MoveSpeed units per second along transform.up, advancing in fixed time
 * steps.
 */
using UnityEngine;

/// <summary>
/// 向上移动脚本(用于BabyBoy的Panel向上移动)
/// </summary>
public class MoveTransformUp : MonoBehaviour
{
    [FieldName("移动速度")]
    public float MoveSpeed;

    void FixedUpdate()
    {
        transform.Translate(transform.up * MoveSpeed * Time.fixedDeltaTime);
    }
}
