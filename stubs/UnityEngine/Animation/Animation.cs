// Stands in for Unity's legacy Animation component: it keeps which clip was played last and
// animates nothing.
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        [NonSerialized] string m_Playing;

        public bool isPlaying => m_Playing != null;

        public bool Play(string animation)
        {
            m_Playing = animation;
            return true;
        }

        public void Stop() => m_Playing = null;
    }
}
