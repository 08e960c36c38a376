// Stand-in for the Unity engine: Transform and RectTransform, a 2D hierarchy (turns about z) (written from the project's callers; nothing is drawn).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 pos, euler, scale = Vector3.one;
        [System.NonSerialized] Transform up_;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return up_; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return up_ == null ? this : up_.root; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }


        // Keeps the world position, turn and scale unless worldPositionStays is false.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.up_) if (t == this) return;
            Vector3 wp = position, ls = lossyScale;
            float wz = WorldZ;
            if (up_ != null) up_.children.Remove(this);
            up_ = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                euler.z = wz - (p == null ? 0 : p.WorldZ);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                scale = new Vector3(Div(ls.x, ps.x), Div(ls.y, ps.y), Div(ls.z, ps.z));
            }
            if (!destroyed) Engine.Wake(gameObject);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        internal float WorldZ { get { return euler.z + (up_ == null ? 0 : up_.WorldZ); } }

        public Vector3 localPosition { get { return pos; } set { pos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 position
        {
            get { return up_ == null ? pos : up_.TransformPoint(pos); }
            set { pos = up_ == null ? value : up_.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return up_ == null ? scale : Vector3.Scale(up_.lossyScale, scale); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(euler.x, euler.y, Mathf.Angle360(WorldZ)); }
            set { euler = new Vector3(value.x, value.y, value.z - (up_ == null ? 0 : up_.WorldZ)); }
        }

        public Quaternion rotation
        {
            // Only the z turn is used. The stored x and y angles never affect rotation, whereas
            // Unity applies all three axes.
            get { return Quaternion.Euler(0, 0, WorldZ); }
            set { eulerAngles = value.eulerAngles; }
        }


        public Vector3 TransformPoint(Vector3 p)
        {
            Vector2 q = Mathf.Turn(new Vector2(p.x * scale.x, p.y * scale.y), euler.z);
            Vector3 v = new Vector3(pos.x + q.x, pos.y + q.y, pos.z + p.z * scale.z);
            return up_ == null ? v : up_.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = (up_ == null ? w : up_.InverseTransformPoint(w)) - pos;
            Vector2 r = Mathf.Turn(q, -euler.z);
            return new Vector3(Div(r.x, scale.x), Div(r.y, scale.y), Div(q.z, scale.z));
        }

        /// <summary>
        /// Adds only the z part, and x and y are ignored. Unity rotates about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) { euler.z += eulers.z; }
    }

    // A UI transform: anchoredPosition is the local xy.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            // Always equals the local xy here. In Unity it is measured from the anchors' reference
            // point, so it matches localPosition only for some anchor settings.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
