/*
 * Keeps one patch container per interactable-object id and creates it the first time that id is
 * asked for. Every patch and every read for the same id therefore share one container and its
 * state.
 */
namespace Dranelor
{
    using System.Collections.Generic;

    public class InteractPatchContainerManager : BaseSingleTon<InteractPatchContainerManager>
    {
        public Dictionary<int, InteractableObjectPatchContainer> _dictInteractObjectContainer = new();

        public InteractableObjectPatchContainer FindContainer(int interactableObjectId)
        {
            if (!this._dictInteractObjectContainer.ContainsKey(interactableObjectId))
            {
                this._dictInteractObjectContainer.Add(interactableObjectId, new InteractableObjectPatchContainer(interactableObjectId));
            }

            return this._dictInteractObjectContainer[interactableObjectId];
        }
    }
}
