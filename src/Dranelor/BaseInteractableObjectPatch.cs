/*
 * Concrete patch kinds that each turn a config row's patchValue text into a typed value and hand
 * it to an InteractableObjectPatchContainer under the patch's patchId. The base class supplies the
 * container to OnAddInternal and OnRemoveInternal. Adding parses the value and then calls the
 * container's matching Add method. Removing passes only patchId to the matching Remove method, so
 * a container keeps patches of the same kind apart by id. Parsing differs by kind: a CSV list of
 * ints, a single int, or the raw string.
 */
namespace Dranelor
{
    /// <summary>
    /// Patrol AI list patch: patchValue is a CSV list of integers, turned into a List&lt;int&gt;
    /// when the patch is added.
    /// </summary>
    public class InteractableObjectPatchAIList: BaseInteractableObjectPatch
    {
        public InteractableObjectPatchAIList(RowCfgInteractPatch rowCfgInteractPatch) : base(rowCfgInteractPatch)
        {
        }

        /// <summary>
        /// 将补丁更新到相应的容器
        /// </summary>
        protected override void OnAddInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            // The container receives the parsed list rather than the text, stored under patchId.
            interactableObjectPatchContainer.AddPatrolAIListPatch(patchId, ParseValue());
        }

        /// <summary>
        /// 从相应的容器移除补丁
        /// </summary>
        protected override void OnRemoveInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.RemovePatrolAIListPatch(patchId);
        }

        /// <summary>
        /// Converts patchValue with CsvUtility.ToList&lt;int&gt;; parsing runs on each call rather
        /// than once in the constructor.
        /// </summary>
        private System.Collections.Generic.List<int> ParseValue()
        {
            return CsvUtility.ToList<int>(patchValue);
        }
    }
    /// <summary>
    /// Effect name patch: the container receives the unparsed patchValue string.
    /// </summary>
    public class InteractableObjectPatchEffectName : BaseInteractableObjectPatch
    {
        public InteractableObjectPatchEffectName(RowCfgInteractPatch rowCfgInteractPatch) : base(rowCfgInteractPatch)
        {
        }

        /// <summary>
        /// 将补丁更新到相应的容器
        /// </summary>
        protected override void OnAddInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.AddEffectNamePatch(patchId, ParseValue());
        }

        /// <summary>
        /// 从相应的容器移除补丁
        /// </summary>
        protected override void OnRemoveInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.RemoveEffectNamePatch(patchId);
        }

        private string ParseValue()
        {
            return patchValue;
        }
    }
    /// <summary>
    /// Logic params patch: like the effect name patch, it forwards patchValue unchanged.
    /// </summary>
    public class InteractableObjectPatchLogicParams : BaseInteractableObjectPatch
    {
        public InteractableObjectPatchLogicParams(RowCfgInteractPatch rowCfgInteractPatch) : base(rowCfgInteractPatch)
        {
        }

        /// <summary>
        /// 将补丁更新到相应的容器
        /// </summary>
        protected override void OnAddInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.AddLogicParamsPatch(patchId, ParseValue());
        }

        /// <summary>
        /// 从相应的容器移除补丁
        /// </summary>
        protected override void OnRemoveInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.RemoveLogicParamsPatch(patchId);
        }

        private string ParseValue()
        {
            return patchValue;
        }
    }
    /// <summary>
    /// Set-active patch: patchValue holds a single integer.
    /// </summary>
    public class InteractableObjectPatchSetActive : BaseInteractableObjectPatch
    {
        public InteractableObjectPatchSetActive(RowCfgInteractPatch rowCfgInteractPatch) : base(rowCfgInteractPatch)
        {
        }

        /// <summary>
        /// 将补丁更新到相应的容器
        /// </summary>
        protected override void OnAddInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.AddSetActivePatch(patchId, ParseValue());
        }

        /// <summary>
        /// 从相应的容器移除补丁
        /// </summary>
        protected override void OnRemoveInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            // Removal needs only patchId, the same key used when adding, so the value is not
            // parsed again.
            interactableObjectPatchContainer.RemoveSetActivePatch(patchId);
        }

        private int ParseValue()
        {
            // CsvUtility.ToInt converts the text before it reaches the container, so the container
            // stores an int, not a string.
            return CsvUtility.ToInt(patchValue);
        }
    }
    /// <summary>
    /// Anim list patch: forwards the raw string; InteractPatchManager also sends this same
    /// patchValue in its anim-name update event.
    /// </summary>
    public class InteractableObjectPatchSetAnimList : BaseInteractableObjectPatch
    {
        public InteractableObjectPatchSetAnimList(RowCfgInteractPatch rowCfgInteractPatch) : base(rowCfgInteractPatch)
        {
        }

        /// <summary>
        /// 将补丁更新到相应的容器
        /// </summary>
        protected override void OnAddInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.AddSetAnimListPatch(patchId, ParseValue());
        }

        /// <summary>
        /// 从相应的容器移除补丁
        /// </summary>
        protected override void OnRemoveInternal(InteractableObjectPatchContainer interactableObjectPatchContainer)
        {
            interactableObjectPatchContainer.RemoveSetAnimListPatch(patchId);
        }

        private string ParseValue()
        {
            return patchValue;
        }
    }
}
