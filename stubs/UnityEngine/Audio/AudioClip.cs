// Stands in for Unity's AudioClip: a named clip with a length and no samples. A placeholder clip
// lasts 1 s.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length = 1f;

        // The clip's length in seconds.
        public float length => m_Length;
    }
}
