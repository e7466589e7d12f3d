/*
 * Moves the object by MoveSpeed units per second along transform.right, advancing in fixed time
 * steps.
 */
using UnityEngine;

/// <summary>
/// 向上移动脚本(用于BabyBoy的雪花向上飘)
/// </summary>
public class MoveUp : MonoBehaviour
{
    [FieldName("移动速度")]
    public float MoveSpeed;

    void FixedUpdate()
    {
        transform.Translate(transform.right * MoveSpeed * Time.fixedDeltaTime);
    }
}
