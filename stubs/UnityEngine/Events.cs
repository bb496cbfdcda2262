// Stand-in for UnityEngine.Events: runtime listeners (AddListener, RemoveListener,
// RemoveAllListeners) and, stand-in only, persistent calls: the inspector wiring (a target
// object's method, optionally with an int or string argument) that survives Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }

        private List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>Stand-in only: wires the event to target.method(argument) as the inspector would.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument });

        protected void InvokePersistent()
        {
            foreach (var call in persistent.ToList())
            {
                if (!call.target) continue;
                var m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .First(x => x.Name == call.method && x.GetParameters().Length == (call.argument == null ? 0 : 1));
                var args = call.argument == null ? null : new[] { Convert(call.argument, m.GetParameters()[0].ParameterType) };
                try { m.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Engine.LogError(e.InnerException); }
            }
        }

        private static object Convert(object value, Type type) => type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);

        /// <summary>A new event of the same type carrying only the persistent calls, their targets remapped.</summary>
        internal UnityEventBase CloneWithPersistentCalls(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(c => new PersistentCall
            {
                target = c.target != null && map.TryGetValue(c.target, out var t) ? t : c.target,
                method = c.method,
                argument = c.argument,
            }).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}
