/*
 * Scrolls the renderer's texture horizontally by adding Speed multiplied by a rate and by
 * Time.deltaTime to the offset each frame. Conveyor takes priority over Conveyor1. With neither
 * set, the rate comes from WindowSpeedRate in the current save.
 */
using UnityEngine;

public class LoopBg1 : MonoBehaviour
{
    [FieldName("速度")]
    public float Speed;
    [FieldName("传送带")]
    public bool Conveyor;
    [FieldName("水下传送带")]
    public bool Conveyor1;
    //偏移
    private float m_Offset;
    //材质
    private Material m_Material;

    void Start()
    {
        // Renderer.material returns an instance owned by this renderer, so other objects sharing
        // the material are not scrolled.
        m_Material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        if (Conveyor)
        {
            // With Speed 0.5, CurSpeed 2 and a 0.02 s frame, the offset grows by 0.02.
            m_Offset += Speed * ConveyorManager.Instance.CurSpeed * Time.deltaTime;
            m_Material.mainTextureOffset = new Vector2(m_Offset, 0);
        }
        else if (Conveyor1)
        {
            // With no ConveyorTool instance the offset is not advanced, so the texture stays
            // still.
            if (MonoSingleton<ConveyorTool>.Instance != null)
            {
                m_Offset += Speed * MonoSingleton<ConveyorTool>.Instance.Speed * Time.deltaTime;
                m_Material.mainTextureOffset = new Vector2(m_Offset, 0);
            }
        }
        else
        {
            //改成这点之后就可以调整速度了
            m_Offset += Speed * BaseSingleTon<SaveManager>.Instance.CurSave1Data.WindowSpeedRate * Time.deltaTime;
            m_Material.mainTextureOffset = new Vector2(m_Offset, 0);
            
        }
    }
}
