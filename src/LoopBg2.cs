using UnityEngine;

public class LoopBg2 : MonoBehaviour
{
    //为了区分特效，建议LoopBg2用于背景

    [FieldName("速度")]
    public float Speed;
    //偏移
    private float m_Offset;
    //材质
    private Material  m_Material;
    void Start()
    {
        m_Material = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls on X at Speed per scaled second. The texture wrap mode decides how offsets past
        // 1 repeat.
        m_Offset += Speed * Time.deltaTime;
        m_Material.mainTextureOffset = new Vector2(m_Offset, 0);
    }
}
