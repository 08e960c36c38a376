using Spine.Unity;

namespace OBTAVEL
{
    public static class UtilsSpine
    {
        /// <summary>
        /// Plays first once, then next (looping when loop); nothing follows when next is empty.
        /// </summary>
        public static void SetSpineAnimation(SkeletonAnimation animation, string first, string next, bool loop = true)
        {
            animation.AnimationState.SetAnimation(0, first, false);
            if (!string.IsNullOrEmpty(next))
                animation.AnimationState.AddAnimation(0, next, loop, 0f);
        }
    }
}
