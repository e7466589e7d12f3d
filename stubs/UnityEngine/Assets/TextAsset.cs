// Stands in for Unity's TextAsset: a text file loaded as an asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text = "";

        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text => m_Text;
        public override string ToString() => m_Text;
    }
}
