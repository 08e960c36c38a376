/*
 * A tappable puzzle point. While active, a touch start or held touch that picks it or lands inside
 * its collider raises the static ActivatePiontEvent with itself, leaving the rules to the
 * listener. It shows its order number, and after SetTarget it redraws its own line to that target
 * every frame.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class EnCirclePoint : MonoBehaviour {
    public BoxCollider2D thisCollider { get; private set; }
    public bool isActive { get; private set; }

    public delegate void CallBack(EnCirclePoint point);
    public static event CallBack ActivatePiontEvent;

    public TextMesh text;
    public Transform star;

    public LineRenderer line { get; private set; }
    public Vector2 lineTarget;
    /// <summary>
    /// Stays false until SetTarget, so no line is drawn before the point is linked.
    /// </summary>
    bool isTargetPresent;

    void Start()
    {
        isActive = true;
        thisCollider = GetComponent<BoxCollider2D>();
        line = GetComponent<LineRenderer>();
        text.text = string.Empty;

        star.transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(0, 360);
    }

    #region eventmethods
    void OnEnable()
    {
        EasyTouch.On_TouchStart += CheckPiont;
        EasyTouch.On_TouchDown  += CheckPiont;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= CheckPiont;
        EasyTouch.On_TouchDown -= CheckPiont;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= CheckPiont;
        EasyTouch.On_TouchDown -= CheckPiont;
    }

    void CheckPiont(Gesture gesture)
    {
        if (isActive)
        {   
            // Counts either the picked object being this one or the touch's world point lying
            // inside the 2D collider.
            if (gesture.pickedObject == gameObject || thisCollider.OverlapPoint(gesture.GetTouchToWorldPoint(0)))
            {
                // Through On_TouchDown, a held touch can raise this every frame; the listener
                // deactivating the point is what stops the repeats.
                ActivatePiontEvent(this);
            }
        }
    }

    public void Activate()
    {
        isActive = true;
        thisCollider.enabled = true;
    }

    public void DeActivate()
    {
        isActive = false;
        thisCollider.enabled = false;
    }

    public void SetNumber(int num)
    {
        // The number is prefixed with a tab character.
        text.text = '\t'+num.ToString();
    }

    public void SetTarget(Vector2 target)
    {
        lineTarget = target;
        isTargetPresent = true;
    }

    void DrawLine()
    {
        line.SetPosition(0, transform.position);
        line.SetPosition(1, lineTarget);
    }
    #endregion

    void Update()
    {
        if (isTargetPresent)
            DrawLine();
    }
}
