using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace OBTAVEL
{
    /// <summary>
    /// Hears each scene the fade shows.
    /// </summary>
    public interface IServiceFadeReceiver
    {
        void OnSceneShown(string scene_name);
    }

    /// <summary>
    /// Tells its receivers (the banner lifecycles) of every scene shown, the first one too.
    /// </summary>
    public static class ServiceFade
    {
        private static readonly List<IServiceFadeReceiver> receivers = new List<IServiceFadeReceiver>();

        /// <summary>
        /// Adds the receiver; one of the same type added before is replaced.
        /// </summary>
        public static void AddReceiver(IServiceFadeReceiver receiver)
        {
            receivers.RemoveAll(r => r.GetType() == receiver.GetType());
            receivers.Add(receiver);
            // Follows the engine's scene changes once, however many receivers.
            SceneManager.activeSceneChanged -= OnSceneChanged;
            SceneManager.activeSceneChanged += OnSceneChanged;
        }

        public static T FindReceiver<T>() where T : class
        {
            foreach (IServiceFadeReceiver receiver in receivers)
            {
                if (receiver is T)
                    return (T)receiver;
            }
            return null;
        }

        private static void OnSceneChanged(UnityEngine.SceneManagement.Scene from, UnityEngine.SceneManagement.Scene to)
        {
            foreach (IServiceFadeReceiver receiver in receivers.ToArray())
                receiver.OnSceneShown(to.name);
        }
    }
}
