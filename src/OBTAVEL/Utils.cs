using System;
using System.Collections.Generic;

namespace OBTAVEL
{
    public static class Utils
    {
        /// <summary>
        /// Shuffles the list in place and returns it; with copy, shuffles a new list instead and
        /// leaves the argument alone.
        /// </summary>
        public static List<T> Shuffle<T>(this List<T> list, bool copy = false)
        {
            List<T> result = copy ? new List<T>(list) : list;
            for (int i = result.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T item = result[i];
                result[i] = result[j];
                result[j] = item;
            }
            return result;
        }

        /// <summary>
        /// The enum member of that name, else fallback (numbers are not names).
        /// </summary>
        public static T ToEnum<T>(this string name, T fallback) where T : struct
        {
            if (name != null && Enum.IsDefined(typeof(T), name))
                return (T)Enum.Parse(typeof(T), name);
            return fallback;
        }
    }
}
