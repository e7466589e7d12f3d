/*
 * Extension methods that give an interactable object its current animation names, patrol groups,
 * effect, logic parameters and active value. Each call finds the object's patch container, keyed
 * by the hash code of its enum value, and asks it for the top patched value. A layer 2 or 3 value
 * is removed by the read that returns it. The animation, patrol and effect reads fall back to the
 * object's row in the interactable-object config when the container gives null or empty.
 */
namespace Dranelor
{
    using System.Collections.Generic;

    public static class InteractableObjectEx
    {
        public static List<string> GetAnimNames(this InteractableObject interactableObject, string type)
        {
            // A null or empty list means neither a patch nor a layer 1 value is set, so the config
            // list for the same type string is used. A type string matching no case leaves the
            // result null.
            var list = BaseSingleTon<InteractPatchContainerManager>.Instance.FindContainer(
                interactableObject.enumInteractableObject.GetHashCode()).TryPopSetAnimList(type);
            if(list==null||list.Count==0)
                switch (type)
                {
                    case "待机动画":
                        list=ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].idleAnimNames;
                        break;
                    case "移动动画":
                        list=ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].moveAnimNames;
                        break;
                    case "准备交互动画":
                        list=ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].prepareInteractionAnimNames;
                        break;
                    case "交互动画":
                        list=ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].interactionAnimNames;
                        break;

                }
            
            return list;
        }
        public static List<int>GetPatrolGroupIds(this InteractableObject interactableObject)
        {
            var list = BaseSingleTon<InteractPatchContainerManager>.Instance.FindContainer(
                interactableObject.enumInteractableObject.GetHashCode()).TryPopPatrolGroupIds();
            // An empty layer 1 list, as left by a layer 1 removal, also falls back to config here.
            if(list==null||list.Count==0)
                list= ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].patrolGroupIds;
            return list;
        }
        
        /// <summary>
        /// Reading the container's layer 1 logic value can load it from config, so this can be true
        /// with no patch ever added.
        /// </summary>
        public static bool HaveLogicParams(this InteractableObject interactableObject) => BaseSingleTon<InteractPatchContainerManager>.Instance
            .FindContainer(interactableObject.enumInteractableObject.GetHashCode()).HaveLogicParams();
        public static string GetEffectId(this InteractableObject interactableObject)
        {
            var temp = BaseSingleTon<InteractPatchContainerManager>.Instance.FindContainer(
                interactableObject.enumInteractableObject.GetHashCode()).TryPopEffectName();
            if (string.IsNullOrEmpty(temp))
            {
                temp = ConfigManager.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].effectName;
            }
            return temp;
        }
        /// <summary>
        /// No fallback is applied here, because the container's layer 1 getter already loads the
        /// config value when nothing is set.
        /// </summary>
        public static string GetLogicParams(this InteractableObject interactableObject) => BaseSingleTon<InteractPatchContainerManager>.Instance
            .FindContainer(interactableObject.enumInteractableObject.GetHashCode()).TryPopLogicParams();

        /// <summary>
        /// Returns -1 when no active patch exists at any layer.
        /// </summary>
        public static int GetActive(this InteractableObject interactableObject) => BaseSingleTon<InteractPatchContainerManager>.Instance
            .FindContainer(interactableObject.enumInteractableObject.GetHashCode()).TryPopSetActive();

        //客户端使用方式
        public static string GetInteractState(this InteractableObject interactableObject) => interactableObject.StateIcon;
        /// <summary>
        /// Unlike the reads above, these two take nothing from the container and pop nothing.
        /// </summary>
        public static int GetInteractTipId(this InteractableObject interactableObject) => interactableObject.TipId;
    }
}
