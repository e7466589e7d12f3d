// Stands in for Unity's UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent, UnityEvent<T0>):
// runtime listeners added in code, plus persistent calls (target object + method name, as a prefab
// sets them up) kept as serialized plain data, so Instantiate copies them and points their targets
// at the copies. Invoke runs the persistent calls first, then the runtime listeners, each over a
// snapshot of the list taken when Invoke starts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>What a persistent call passes to its method: the event's own arguments, nothing, or a fixed value.</summary>
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    /// <summary>One listener set up in a prefab: plain serialized data, resolved by name when invoked.</summary>
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke(object[] eventArgs, Type[] eventTypes)
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            object[] args;
            switch (mode)
            {
                case PersistentListenerMode.EventDefined: args = eventArgs; break;
                case PersistentListenerMode.Void: args = new object[0]; break;
                case PersistentListenerMode.Object: args = new object[] { objectArgument }; break;
                case PersistentListenerMode.Int: args = new object[] { intArgument }; break;
                case PersistentListenerMode.Float: args = new object[] { floatArgument }; break;
                case PersistentListenerMode.String: args = new object[] { stringArgument }; break;
                default: args = new object[] { boolArgument }; break;
            }
            Type[] types = mode == PersistentListenerMode.EventDefined ? eventTypes
                : mode == PersistentListenerMode.Void ? Type.EmptyTypes : new[] { ArgumentType() };
            MethodInfo method = Find(target.GetType(), methodName, types);
            if (method == null)
                throw new MissingMethodException(target.GetType().Name, methodName);
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        Type ArgumentType()
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return objectArgument == null ? typeof(Object) : objectArgument.GetType();
                case PersistentListenerMode.Int: return typeof(int);
                case PersistentListenerMode.Float: return typeof(float);
                case PersistentListenerMode.String: return typeof(string);
                default: return typeof(bool);
            }
        }

        /// <summary>An instance method of that name, on the type or a base type, whose parameters take the given types.</summary>
        internal static MethodInfo Find(Type type, string name, Type[] argTypes)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == argTypes.Length && ps.Select((p, i) => p.ParameterType.IsAssignableFrom(argTypes[i])).All(ok => ok))
                        return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal abstract Type[] EventTypes { get; }

        /// <summary>
        /// For the prefab loader: adds a call of <paramref name="methodName"/> on <paramref name="target"/>.
        /// With no argument the method gets the event's own arguments if it takes them, else nothing;
        /// with an argument (a UnityEngine.Object, int, float, string or bool) it gets that fixed value.
        /// </summary>
        internal void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            var call = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case null:
                    call.mode = PersistentCall.Find(target.GetType(), methodName, EventTypes) != null
                        ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
                    break;
                case Object o: call.mode = PersistentListenerMode.Object; call.objectArgument = o; break;
                case int i: call.mode = PersistentListenerMode.Int; call.intArgument = i; break;
                case float f: call.mode = PersistentListenerMode.Float; call.floatArgument = f; break;
                case double d: call.mode = PersistentListenerMode.Float; call.floatArgument = (float)d; break;
                case string s: call.mode = PersistentListenerMode.String; call.stringArgument = s; break;
                case bool b: call.mode = PersistentListenerMode.Bool; call.boolArgument = b; break;
                default: throw new ArgumentException("A persistent call cannot pass a " + argument.GetType().Name);
            }
            (m_PersistentCalls ??= new List<PersistentCall>()).Add(call);
        }

        private protected void InvokePersistent(object[] eventArgs)
        {
            if (m_PersistentCalls == null) return;
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                call.Invoke(eventArgs, EventTypes);
        }

        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> m_Calls;

        internal override Type[] EventTypes => Type.EmptyTypes;

        public void AddListener(UnityAction call) => (m_Calls ??= new List<UnityAction>()).Add(call);

        public override void RemoveAllListeners() => m_Calls?.Clear();

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            if (m_Calls == null) return;
            foreach (UnityAction call in m_Calls.ToArray())
                call?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> m_Calls;

        internal override Type[] EventTypes => new[] { typeof(T0) };

        public void AddListener(UnityAction<T0> call) => (m_Calls ??= new List<UnityAction<T0>>()).Add(call);

        public override void RemoveAllListeners() => m_Calls?.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            if (m_Calls == null) return;
            foreach (UnityAction<T0> call in m_Calls.ToArray())
                call?.Invoke(arg0);
        }
    }
}
