/*
 * When the save's OpenCap flag is set, switches the Spine skeleton to ChickenAnim, reinitializes
 * it and sets the 普通呼吸 loop, then sets it again after 30 ms.
 */
using UnityEngine;
using Spine.Unity;
using System.Threading.Tasks;
public class SetCap : MonoBehaviour
{
    public SkeletonAnimation Spine;
    public SkeletonDataAsset ChickenAnim;
    async void Start()
    {
        if (!SaveManager.Instance.CurSave3Data.OpenCap)
        {
            return;
        }
        Spine.skeletonDataAsset = ChickenAnim;
        Spine.Initialize(true);
        Spine.AnimationName = "普通呼吸";
        await Task.Delay(30);
        Spine.AnimationName = "普通呼吸";
    }
}
