using UnityEngine;

/// <summary>
/// 调整XY，没什么用，Tools用的
/// </summary>
public class AdjustY : MonoBehaviour
{
    /// <summary>
    /// 调整X
    /// </summary>
    [FieldName("调整X")]
    public bool X = false;
    /// <summary>
    /// 调整Y
    /// </summary>
    [FieldName("调整Y")]
    public bool Y = false;
    /// <summary>
    /// 初始X
    /// </summary>
    [FieldName("初始X")]
    public float InitX = 0;
    /// <summary>
    /// 初始Y
    /// </summary>
    [FieldName("初始Y")]
    public float InitY = 0;
    private void Update()
    {
        // Position is reset every frame and z is always 0. A scaled axis follows the player's
        // scale: InitX 2 with player scale x of -1 gives x = -2.
        transform.localPosition = new Vector3(X ? (InitX * Player.Instance.transform.localScale.x) : InitX, Y ? (InitY * Player.Instance.transform.localScale.y) : InitY);
    }
}
