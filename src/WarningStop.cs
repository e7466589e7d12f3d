/*
 * Freezes the object where it spawned, by setting its Rigidbody2D gravity scale to zero and
 * clearing its velocity at start.
 */
using UnityEngine;
using DG.Tweening;

public class WarningStop : MonoBehaviour
{
    [FieldName("检测层级")]
    public LayerMask LayerMask;

    [FieldName("检测范围")]
    public Vector2 CheckBoxSize = new Vector2(1.5f, 1.5f);


    private bool m_IsGround;
    public float DelayShow;
    private void Start()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    private void FixedUpdate()
    {
    }

    private void Fall()
    {
    }
}
