/*
 * A single draggable puzzle piece. Start disables its collider and centres it on its parent. A
 * touch start on the piece sets isCaptured, after which Update makes it follow the pointer and
 * places it once it lies close to its parent's origin. Releasing an unplaced piece tweens it back
 * to its placeholder; placing it locks it and raises the static PuzzleItemCompleteEvent. Pause and
 * resume toggle the collider of unplaced pieces.
 */
using UnityEngine;
using DG.Tweening;

public class PuzzleItemController : MonoBehaviour
{
    public delegate void CallBackOnComplete(PuzzleItemController item);
    public static event CallBackOnComplete PuzzleItemCompleteEvent;

    public SpriteRenderer thisSpriteRenderer { get; private set; }
    public Collider2D thisCollider;
    public Transform placeholder;
    public bool isCaptured { get;  set; }
    public bool isPlaced { get; private set; }

    /// <summary>
    /// Shared by all pieces. Each release lowers it by 0.001, so the third release sets a z of
    /// -0.003, below every piece released earlier.
    /// </summary>
    public static float lastZ = 0;
    /// <summary>
    /// Compared with |x| + |y| of the local position. (0.3, 0.3) gives 0.6 and places the piece;
    /// (0.5, 0.3) gives 0.8 and does not.
    /// </summary>
    float minDeviation = 0.7f; // looks like accuracy
    /// <summary>
    /// Set when a touch took the collider away; only then does touch up give it back.
    /// </summary>
    bool isHeld;

    public void Start()
    {
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
        thisCollider = GetComponent<Collider2D>();
        thisCollider.enabled = false;
        transform.localPosition = Vector3.zero;
    }

    private void OnEnable()
    {
        EasyTouch.On_TouchStart += OnItemTouchStart;
        EasyTouch.On_TouchUp += OnTouchUp;
        PuzzleController.Pause += OnPause;
        PuzzleController.Resume += OnResume;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= OnItemTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        PuzzleController.Pause -= OnPause;
        PuzzleController.Resume -= OnResume;
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= OnItemTouchStart;
        EasyTouch.On_TouchUp -= OnTouchUp;
        PuzzleController.Pause -= OnPause;
        PuzzleController.Resume -= OnResume;
    }

    private void OnPause()
    {
        if (!isPlaced)
            thisCollider.enabled = false;
        isHeld = false;
    }

    private void OnResume()
    {
        if (!isPlaced)
            thisCollider.enabled = true;
    }

    private void OnItemTouchStart(Gesture gesture)
    {
        if (gesture.pickedObject == gameObject)
        {
            isCaptured = true;
            // Draws the dragged piece above resting pieces (order 2) and placed ones (order 0).
            thisSpriteRenderer.sortingOrder = 6;
        }
        // The touch event reaches every piece, so each one turns its collider off. The |= keeps
        // the record if another touch starts before release, so touch up restores only the
        // colliders that were on.
        isHeld |= thisCollider.enabled;
        thisCollider.enabled = false;
    }

    /// <summary>
    /// Re-enables the collider on every unplaced piece that the touch held; only the piece that was
    /// dragged tweens back to its slot.
    /// </summary>
    private void OnTouchUp(Gesture gesture) {
        isCaptured = false;

        if (!isPlaced)
        {
            if (isHeld)
                thisCollider.enabled = true;
            isHeld = false;
            lastZ -= 0.001f;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, lastZ);
            thisSpriteRenderer.sortingOrder = 2;

            if (gesture.pickedObject == gameObject)
            {
                transform.DOMove(placeholder.position, 0.4f);
            }
        }
    }

    private void CompleteItem()
    {
        isCaptured = false;
        isPlaced = true;
        transform.localPosition = Vector3.zero;
        thisCollider.enabled = false;
        thisSpriteRenderer.sortingOrder = 0;
        

        if (PuzzleItemCompleteEvent != null)
        {
            PuzzleItemCompleteEvent(this);
        }
    }

    private void chekForPlaced() {
        if (Mathf.Abs(transform.localPosition.x) + Mathf.Abs(transform.localPosition.y) < minDeviation)
        {
            CompleteItem();
        }
    }

    /// <summary>
    /// Keeps the piece's own z while it follows the pointer, and tests placement on every frame it
    /// is dragged.
    /// </summary>
    public void Update() {
        if (isCaptured) {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition); //mouse
            transform.position = new Vector3(mousePos.x, mousePos.y, transform.position.z);

            chekForPlaced();
        }
    }
}
