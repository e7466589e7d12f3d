// Stands in for spine-unity's SkeletonUtilityBone: ties a GameObject to a skeleton bone, the object
// following the bone (Follow) or the bone following the object (Override). The placeholder skeleton
// has no posed bones, so only the mode is kept.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }

        public Mode mode;
    }
}
