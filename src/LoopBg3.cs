using UnityEngine;

/// <summary>
/// Scrolls the renderer's texture along Y by Speed per second, with the X offset held at 0.
/// </summary>
public class LoopBg3 : MonoBehaviour
{
    //为了区分特效，建议LoopBg2用于背景，LoopBg3用于子弹

    [FieldName("Y轴速度")]
    public float Speed;
    //偏移
    private float m_Offset;
    //材质
    private Material m_Material;
    void Start()
    {
        m_Material = GetComponent<Renderer>().material;
    }
    void Update()
    {
        m_Offset += Speed * Time.deltaTime;
        m_Material.mainTextureOffset = new Vector2( 0, m_Offset);
    }
}
