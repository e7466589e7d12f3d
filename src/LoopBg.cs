/*
 * Scrolls this renderer's texture horizontally by Speed units per second by accumulating a texture
 * offset.
 */
using UnityEngine;

/// <summary>
/// 循环滚动的背景，Init时从头开始
/// </summary>
public class LoopBg : MonoBehaviour
{
    [FieldName("速度")]
    public float Speed;
    //偏移
    private float m_Offset;
    //材质
    private Material m_Material;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Renderer.material gives this object its own material instance, so scrolling leaves other
        // objects unaffected.
        m_Material = GetComponent<Renderer>().material;
        m_Offset = 0;
        m_Material.mainTextureOffset = Vector2.zero;
    }

    void Update()
    {
        m_Offset += Speed * Time.deltaTime;
        m_Material.mainTextureOffset = new Vector2(m_Offset, 0);
    }
}
