/*
 * Keeps a BoxCollider2D over the ad banner. The banner's pixel size and anchor are converted to
 * world units, the object moves to the anchored screen point, and the box is offset inward from
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.ADS
{
    [AddComponentMenu("Physics 2D/Banner Collider 2D", 100)]
    [RequireComponent(typeof(BoxCollider2D))]
    public class BannerPannelCollider : BannerListener
    {
        public float margin = 0.2f;
        BoxCollider2D collider2d;
        Camera mainCamera;

        void Awake()
        {
            collider2d = GetComponent<BoxCollider2D>();
            mainCamera = Camera.main;

            if (!mainCamera)
                mainCamera = FindObjectOfType<Camera>();
        }

        protected override void BannerUpdated(Vector2 sz, Vector2 anchor)
        {
            if (collider2d != null)
            {
                Vector2 size = Vector2.zero;
                Vector2 pos = Vector2.zero;

                if (mainCamera)
                {
                    Vector2 pos1 = mainCamera.ScreenToWorldPoint(sz);

                    Vector2 pos0 = mainCamera.ScreenToWorldPoint(Vector2.zero);

                    size = pos1 - pos0;

                    pos = new Vector2(Screen.width * anchor.x, Screen.height * anchor.y);
                    pos = mainCamera.ScreenToWorldPoint(pos);
                }

                var off = size*0.5f;

                size.x += size.y * margin;
                size.y += size.y * margin;

                collider2d.size = size;

                // Multiplying by -2 and adding 1 turns 0, 0.5 and 1 into 1, 0 and -1, which shifts
                // the box inward by half its pre-margin size. A bottom-centre banner of 2 × 0.5
                // units gets offset (0, 0.25) and size 2.1 × 0.6.
                anchor *= -2;

                off.x *= anchor.x + 1;
                off.y *= anchor.y + 1;

                collider2d.offset = off;
                transform.position = pos;
            }
        }
    }
}
