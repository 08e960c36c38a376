// Stand-in for Spine's Unity runtime (Spine.Unity.SkeletonAnimation) and its animation state:
// nothing is drawn; each track records the animation playing and the ones queued after it.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation on a track; Next is the one queued after it.</summary>
    public class TrackEntry
    {
        public string Animation;
        public TrackEntry Next;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>Every entry set or added, in order.</summary>
        public readonly List<TrackEntry> History = new List<TrackEntry>();

        /// <summary>Plays the animation now, dropping what the track played and queued.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = animationName };
            tracks[trackIndex] = entry;
            History.Add(entry);
            return entry;
        }

        /// <summary>Queues the animation after the track's last one (plays it now on an empty track).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                return SetAnimation(trackIndex, animationName, loop);
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            last.Next = new TrackEntry { Animation = animationName };
            History.Add(last.Next);
            return last.Next;
        }

        /// <summary>The entry playing on the track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();
    }
}
