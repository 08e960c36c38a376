/*
 * Every builder here goes through Place. Place parents the new object if a parent is given and
 * then sets its local position, so x and y are relative to the parent when there is one and are
 * world coordinates otherwise.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Small builders the scenes share: objects, UI objects, blank sprites, the camera and prefabs.
    /// </summary>
    public static class Make
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            return Place(new GameObject(name), parent, x, y);
        }

        public static GameObject UI(string name, Transform parent = null, float x = 0, float y = 0)
        {
            // UI objects get a RectTransform when they are created, so UI components and callers
            // that ask for one find it.
            return Place(new GameObject(name, typeof(RectTransform)), parent, x, y);
        }

        public static Sprite Sprite(string name, float w = 1, float h = 1)
        {
            return new Sprite(name, w, h);
        }

        public static GameObject SpriteObj(string name, Transform parent, float x, float y, Sprite sprite)
        {
            GameObject go = Obj(name, parent, x, y);
            go.AddComponent<SpriteRenderer>().sprite = sprite;
            return go;
        }

        public static Camera Camera()
        {
            GameObject go = Obj("Main Camera", null, 0, 0);
            // The "MainCamera" tag is what makes this camera Camera.main, which Commands.ToScreen
            // and GetScreen read. The z of -10 keeps z = 0 sprites in front of it, and an
            // orthographic size of 5 gives a view 10 units high.
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            Camera camera = go.AddComponent<Camera>();
            camera.orthographicSize = 5;
            return camera;
        }

        public static GameObject Prefab(GameObject go)
        {
            Host.MakePrefab(go);
            // The same object is returned, so a prefab can be assigned to a field in one
            // expression.
            return go;
        }

        static GameObject Place(GameObject go, Transform parent, float x, float y)
        {
            // The parent is set before localPosition, so the position is taken relative to the
            // parent.
            if (parent != null)
                go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }
    }
}
