/*
 * Builds interactable-object patches from patch config rows and gives them a shared add and remove
 * flow. The factory reads a row's patch type and picks the subclass. Each patch copies its id,
 * layer, value and target object id from the row. OnAdd and OnRemove resolve the target container
 * through the container manager before handing it to the subclass hook.
 */
namespace Dranelor
{
    using System;

    /// <summary>
    /// 协同创建对应类型的数据补丁
    /// </summary>
    public class DataPatchFactory : BaseSingleTon<DataPatchFactory>
    {
        /// <summary>
        /// Types 1, 2, 4, 5 and 6 are mapped. Type 3, or any other value, throws with the type in
        /// the message.
        /// </summary>
        public BaseInteractableObjectPatch Create(int patchId)
        {
            var rowCfgInteractPatch = ConfigManager.Instance.cfgInteractPatch[patchId];
            switch (rowCfgInteractPatch.patchType)
            {
                case 1:
                    return new InteractableObjectPatchSetAnimList(rowCfgInteractPatch);
                case 2:
                    return new InteractableObjectPatchEffectName(rowCfgInteractPatch);
                case 4:
                    return new InteractableObjectPatchLogicParams(rowCfgInteractPatch);
                case 5:
                    return new InteractableObjectPatchAIList(rowCfgInteractPatch);
                case 6:
                    return new InteractableObjectPatchSetActive(rowCfgInteractPatch);
                default:
                    throw new Exception($"未识别的补丁类型:{rowCfgInteractPatch.patchType}");
            }
        }
    }
    
    /// <summary>
    /// 数据补业的基础
    /// </summary>
    public abstract class BaseDataPatch<T>
    {
        //补丁的ID
        public int patchId;
        //补丁所在的层级
        public int layer;
        //补丁激活的值
        public string patchValue;

        /// <summary>
        /// The base returns the default of T, which is null for a reference type, so OnAdd and
        /// OnRemove do nothing unless a subclass supplies a target.
        /// </summary>
        protected virtual T FindTarget()=>default(T);

        /// <summary>
        /// Subclasses change behaviour only through FindTarget and the two Internal hooks. This
        /// method fixes the order: resolve the target, stop on null, then run the hook.
        /// </summary>
        public void OnAdd()
        {
            var target = this.FindTarget();
            if(target == null)
                return;
            this.OnAddInternal(target);
        }

        public void OnRemove()
        {
            var target = this.FindTarget();
            if(target == null)
                return;
            this.OnRemoveInternal(target);
        }

        protected virtual void OnAddInternal(T interactableObjectPatchContainer)
        {
        }

        protected virtual void OnRemoveInternal(T interactableObjectPatchContainer)
        {
        }
    }
    
    /// <summary>
    /// 交互物的补丁系统
    /// </summary>
    public class BaseInteractableObjectPatch : BaseDataPatch<InteractableObjectPatchContainer>
    {
        public readonly int targetInteractableObjId;
        /// <summary>
        /// Protected, so only subclasses can be built. All four fields come straight from the
        /// config row, with no checks.
        /// </summary>
        protected BaseInteractableObjectPatch(RowCfgInteractPatch rowCfgInteractPatch)
        {
            this.patchId=rowCfgInteractPatch.id;
            this.layer=rowCfgInteractPatch.layer;
            this.patchValue=rowCfgInteractPatch.patchValue;
            this.targetInteractableObjId=rowCfgInteractPatch.targetInteractableObjId;
        }

        /// <summary>
        /// FindContainer creates a missing container instead of returning null, so for these
        /// patches OnAdd and OnRemove always reach their hooks.
        /// </summary>
        protected override InteractableObjectPatchContainer FindTarget()=>BaseSingleTon<InteractPatchContainerManager>.Instance.FindContainer(this.targetInteractableObjId);
    }
}
