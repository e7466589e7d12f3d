// Stands in for Unity's ScriptableObject: a data asset; CreateInstance sends Awake and OnEnable (found by
// name, as for MonoBehaviours), Destroy sends OnDisable and OnDestroy, Instantiate copies its fields.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => Create(type, true);
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Create(typeof(T), true);

        /// <summary>For the asset loader: create without messages, fill the fields, then SendLoaded.</summary>
        internal static ScriptableObject Create(Type type, bool messages)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            if (messages) so.SendLoaded();
            return so;
        }

        internal void SendLoaded()
        {
            Send(Messages.Of(GetType()).Awake);
            Send(Messages.Of(GetType()).OnEnable);
        }
    }
}
