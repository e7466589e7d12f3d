// Stands in for Unity's Material: a named set of shader properties (floats, colours, the main
// texture's offset) that the code sets and reads back; nothing is drawn with it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        [NonSerialized] readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        internal Material() { }

        // A copy of the source's properties, as Unity's copy constructor gives.
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            foreach (var p in source.m_Floats) m_Floats[p.Key] = p.Value;
            foreach (var p in source.m_Colors) m_Colors[p.Key] = p.Value;
            foreach (var p in source.m_Offsets) m_Offsets[p.Key] = p.Value;
        }

        // The main colour (_Color), white until set, as the common shaders default it.
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Vector2 mainTextureOffset
        {
            get => m_Offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero;
            set => m_Offsets["_MainTex"] = value;
        }

        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : default;
    }
}
