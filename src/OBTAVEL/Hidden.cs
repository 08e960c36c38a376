using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The framework's own object (key polling, audio sources), kept across scenes; made again
    /// when it was destroyed.
    /// </summary>
    internal static class Hidden
    {
        private static GameObject host;

        public static GameObject Host()
        {
            if (host == null)
            {
                host = new GameObject("[OBTAVEL]");
                Object.DontDestroyOnLoad(host);
            }
            return host;
        }

        public static T Get<T>() where T : Component
        {
            T component = Host().GetComponent<T>();
            return component != null ? component : Host().AddComponent<T>();
        }
    }
}
