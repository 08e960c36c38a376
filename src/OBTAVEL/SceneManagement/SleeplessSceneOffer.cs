/*
 * Gives the sleepless-scene offer an empty scene list; every other rule comes from
 * SleeplessSceneBaseOffer.
 */
using System.Collections.Generic;
using OBTAVEL.ADS.Core;

namespace OBTAVEL.SceneManagement
{
    using Audio;

    [InitializeSceneOffer]
    public class SleeplessSceneOffer : SleeplessSceneBaseOffer
    {
        private readonly HashSet<string> slepless_scenes = new HashSet<string>
        {
            
        };

        public override HashSet<string> ScenesList()
        {
            return slepless_scenes;
        }
    }
}
