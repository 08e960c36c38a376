/*
 * Computes the main camera's visible edges from its position and orthographic size, and each
 * property reads Camera.main afresh, so the values follow the camera as it moves.
 */
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The main camera's view edges in world units.
    /// </summary>
    public static class GetScreen
    {
        public static float top { get { return Center().y + HalfHeight(); } }
        public static float bottom { get { return Center().y - HalfHeight(); } }
        public static float left { get { return Center().x - HalfWidth(); } }
        public static float right { get { return Center().x + HalfWidth(); } }
        public static float width { get { return HalfWidth() * 2f; } }

        private static Vector3 Center()
        {
            return Camera.main.transform.position;
        }

        private static float HalfHeight()
        {
            return Camera.main.orthographicSize;
        }

        private static float HalfWidth()
        {
            // The multiplication happens in float before dividing, so the integer screen sizes are
            // not divided as ints. With size 5 on a 1920 × 1080 screen, this gives 5 × 1920 / 1080
            // ≈ 8.89.
            return HalfHeight() * Screen.width / Screen.height;
        }
    }
}
