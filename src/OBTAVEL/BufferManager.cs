using System;
using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// A process-wide value store: carries the chosen level and planet between scenes.
    /// </summary>
    public static class BufferManager
    {
        private static readonly Dictionary<Vars, object> vars = new Dictionary<Vars, object>();

        public static void SetVar(Vars key, object value)
        {
            vars[key] = value;
        }

        /// <summary>
        /// The stored value as T; an enum converts to its number. Default when unset.
        /// </summary>
        public static T GetVar<T>(Vars key)
        {
            object value;
            if (!vars.TryGetValue(key, out value) || value == null)
                return default(T);
            if (value is T)
                return (T)value;
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
