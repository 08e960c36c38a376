using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Marks a static method that the start-up runs once, before the first scene loads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class AwakeStaticAttribute : Attribute
    {
        public AwakeStaticAttribute(bool value)
        {
        }
    }

    public static class AwakeStatic
    {
        private static readonly HashSet<Type> done = new HashSet<Type>();
        private static GameObject session;

        /// <summary>
        /// Records that the type has awoken; its marked methods are not run again.
        /// </summary>
        public static void Done(Type type)
        {
            done.Add(type);
        }

        /// <summary>
        /// Runs every [AwakeStatic] method of the assembly whose type has not awoken yet; called by
        /// the engine before the first scene. A second start runs nothing, unless the host was reset
        /// (its kept object is gone): that is a new session, where every type awakes again.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void RunAll()
        {
            if (session == null)
            {
                done.Clear();
                session = Hidden.Host();
            }
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in typeof(AwakeStatic).Assembly.GetTypes())
            {
                if (done.Contains(type))
                    continue;
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.IsDefined(typeof(AwakeStaticAttribute), false))
                    {
                        method.Invoke(null, null);
                        Done(type);
                    }
                }
            }
        }
    }
}
