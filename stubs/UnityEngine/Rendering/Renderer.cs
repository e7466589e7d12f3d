// Stands in for Unity's Renderer, SpriteRenderer, MeshRenderer and TrailRenderer: they keep what
// the code sets (enabled, materials, sorting order, sprite, colour, size, trail colours) and draw
// nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials;
        int m_SortingOrder;
        [NonSerialized] bool m_Instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        // A renderer given no material draws with a default one, as Unity's do.
        public Material sharedMaterial
        {
            get { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { new Material { name = "Default" } }; return m_Materials[0]; }
            set { m_Materials = new[] { value }; m_Instanced = false; }
        }

        // Reading material(s) gives this renderer its own copies of the shared materials, once.
        public Material material { get => materials[0]; set => sharedMaterial = value; }

        public Material[] materials
        {
            get
            {
                Material first = sharedMaterial;
                if (!m_Instanced)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? null : (Material[])value.Clone(); m_Instanced = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;
        Vector2 m_Size = Vector2.one;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        // The size used by sliced and tiled sprites.
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        Color m_StartColor = Color.white;
        Color m_EndColor = Color.white;

        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }
        // Removes the trail's points; headless there are none to remove.
        public void Clear() { }
    }
}
