// Stands in for Unity's UIBehaviour: the base of the UI components, whose lifecycle messages are
// protected virtual so that derived components override them and call the base.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }
    }
}
