using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Raises OnKeyPressed when a watched key goes down.
    /// </summary>
    public static class KeyListener
    {
        public static event Action<KeyCode> OnKeyPressed;

        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Watches the key and subscribes the handler (unsubscribe it from OnKeyPressed).
        /// </summary>
        public static void AddKey(KeyCode key, Action<KeyCode> handler)
        {
            keys.Add(key);
            OnKeyPressed += handler;
            Hidden.Get<Poller>();
        }

        /// <summary>
        /// Checks the watched keys each frame.
        /// </summary>
        private class Poller : MonoBehaviour
        {
            void Update()
            {
                foreach (KeyCode key in new List<KeyCode>(keys))
                {
                    if (Input.GetKeyDown(key) && OnKeyPressed != null)
                        OnKeyPressed(key);
                }
            }
        }
    }
}
