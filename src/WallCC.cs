/*
 * When a PlayerCore-tagged collider enters this trigger, an outer wall disables Target and an
 * inner one enables it. Other tags leave Target unchanged.
 */
using UnityEngine;

/// <summary>
/// 控制碰撞器
/// </summary>
public class WallCC : MonoBehaviour
{
    [FieldName("外侧空气墙")]
    public bool Outer;
    [FieldName("要控制的碰撞器")]
    public Collider2D Target;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (Outer)
        {
            if (collision.tag == "PlayerCore")
            {
                Target.enabled = false;
            }
        }
        else
        {
            if (collision.tag == "PlayerCore")
            {
                Target.enabled = true;
            }
        }
    }
}
