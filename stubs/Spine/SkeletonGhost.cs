// Stands in for spine-unity's example SkeletonGhost: while enabled it leaves fading after-images of
// the skeleton, which draw nothing here.
using UnityEngine;

namespace Spine.Unity.Examples
{
    public class SkeletonGhost : MonoBehaviour { }
}
