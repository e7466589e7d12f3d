// Stands in for Unity's Texture, Texture2D, RenderTexture and Sprite: sizes, pivots and names
// only; no pixels. A placeholder texture is 100x100 and a placeholder sprite covers all of it with
// its pivot at the centre.
namespace UnityEngine
{
    public class Texture : Object
    {
        int m_Width = 100;
        int m_Height = 100;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        // Frees the texture's pixels; there are none headless, and Unity recreates them on use.
        public void Release() { }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        Vector2 m_Pivot = new Vector2(-1, -1);

        // The texture the sprite is cut from, a placeholder named like the sprite if none was given.
        public Texture2D texture => m_Texture != null ? m_Texture : m_Texture = new Texture2D { name = name };
        // The pivot in pixels within the texture (its centre unless set).
        public Vector2 pivot => m_Pivot.x >= 0 ? m_Pivot : new Vector2(texture.width / 2f, texture.height / 2f);
        // The sprite's area in its texture, in pixels (the whole texture).
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }
}
