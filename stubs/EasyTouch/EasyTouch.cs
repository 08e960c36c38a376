// Stand-in for EasyTouch (touch input): the touch events raised from mouse button 0 by a hidden
// component, and the Gesture they carry.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);

    static TouchStartHandler touchStart;
    static TouchDownHandler touchDown;
    static TouchUpHandler touchUp;
    static EasyTouch instance;

    /// <summary>The touch under way; its pickedObject holds until the touch ends.</summary>
    Gesture touch;

    /// <summary>The frame the finger goes down.</summary>
    public static event TouchStartHandler On_TouchStart
    {
        add { Ensure(); touchStart += value; }
        remove { touchStart -= value; }
    }

    /// <summary>Every later frame while the finger stays down.</summary>
    public static event TouchDownHandler On_TouchDown
    {
        add { Ensure(); touchDown += value; }
        remove { touchDown -= value; }
    }

    /// <summary>The frame the finger lifts.</summary>
    public static event TouchUpHandler On_TouchUp
    {
        add { Ensure(); touchUp += value; }
        remove { touchUp -= value; }
    }

    /// <summary>Makes the hidden component on first use, and again when the host destroyed it.</summary>
    static void Ensure()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("[EasyTouch]");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<EasyTouch>();
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touch = new Gesture { position = Input.mousePosition };
            Collider2D picked = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touch.position));
            touch.pickedObject = picked != null ? picked.gameObject : null;
            if (touchStart != null)
            {
                touchStart(touch);
            }
        }
        else if (touch != null && Input.GetMouseButton(0))
        {
            if (touchDown != null)
            {
                touchDown(Moved());
            }
        }
        else if (touch != null && Input.GetMouseButtonUp(0))
        {
            Gesture up = Moved();
            touch = null;
            if (touchUp != null)
            {
                touchUp(up);
            }
        }
    }

    /// <summary>A new gesture of the current touch at the pointer's position now.</summary>
    Gesture Moved()
    {
        return new Gesture { position = Input.mousePosition, pickedObject = touch.pickedObject };
    }
}

/// <summary>One touch event: where the finger is and what it picked when it went down.</summary>
public class Gesture
{
    public Vector2 position;
    public GameObject pickedObject;

    /// <summary>The touch in world space, z units in front of the main camera.</summary>
    public Vector3 GetTouchToWorldPoint(float z)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    /// <summary>The touch in world space, at the camera depth of position3D.</summary>
    public Vector3 GetTouchToWorldPoint(Vector3 position3D)
    {
        Camera cam = Camera.main;
        return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, cam.WorldToScreenPoint(position3D).z));
    }
}
