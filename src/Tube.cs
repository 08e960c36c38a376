using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

/// <summary>
/// Each piece tracks its current and target direction and reports to TubePuzzleController, through
/// OnRotate, whenever its placed state changes.
/// </summary>
public class Tube : MonoBehaviour {

    [Serializable]
	public enum Positions
	{
		Up, Right, Down, Left

	}

	/// <summary>
	/// Z angles. Right is 270 because a positive Z turn is counter-clockwise, while taps turn a
	/// piece clockwise by 90.
	/// </summary>
	public static readonly Dictionary<Positions, float> PositionRotation = new Dictionary<Positions, float>
	{
		{ Positions.Up, 0 },
		{ Positions.Right, 270 },
		{ Positions.Down, 180 },
		{ Positions.Left, 90 },
	};

    public delegate void CallBack(int res);
    public static event CallBack OnRotate;

    /// <summary>
    /// The list follows the enum's declaration order, so index and (Positions) value match. Both
    /// UpdateCurPosition and SetRandomPosition depend on this.
    /// </summary>
    private static List<Positions> positionsList = Enum.GetValues(typeof(Positions)).OfType<Positions>().ToList();

    public SpriteRenderer thisRenderer {get; private set;}

	public Positions curPosition { get; private set; }
	private Positions targetPosition;
	private LevelButton.TubeItemType tubeType;

	public readonly float elapseTimme = 0.5f;

    /// <summary>
    /// Holds the placed state as of the last report, so RotionResult can send a change rather than
    /// a state.
    /// </summary>
    bool prevPosPlaced = false;
    private Animator animator;
    public RuntimeAnimatorController bulbController;
    public Color TubesColor;
    public Color ElectricColor;

    /// <summary>
    /// Tubes are instantiated active, so they subscribe here before the controller's Start fires
    /// the events.
    /// </summary>
    private void OnEnable()
    {
        thisRenderer = GetComponent<SpriteRenderer>();
        transform.eulerAngles = Vector3.zero;
        TubePuzzleController.SetRandomTubesRotation += SetRandomPosition;
        TubePuzzleController.SetTargetTubesRotation += SetTargetPosition;
        TubePuzzleController.DisableTubes += DeActivate;
        TubePuzzleController.ActivateTubes += Activate;
    }

    void Activate()
    {
        EasyTouch.On_TouchStart += SetNextPosition;
    }

    void DeActivate()
    {
        EasyTouch.On_TouchStart -= SetNextPosition;
        ActivateAnimation();
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= SetNextPosition;
        TubePuzzleController.SetRandomTubesRotation -= SetRandomPosition;
        TubePuzzleController.SetTargetTubesRotation -= SetTargetPosition;
        
        TubePuzzleController.DisableTubes -= DeActivate;
        TubePuzzleController.ActivateTubes -= Activate;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= SetNextPosition;
        TubePuzzleController.SetRandomTubesRotation -= SetRandomPosition;
        TubePuzzleController.SetTargetTubesRotation -= SetTargetPosition;

        TubePuzzleController.DisableTubes -= DeActivate;
        TubePuzzleController.ActivateTubes -= DeActivate;
    }

    public void SetOrientation(Positions pos){
        transform.eulerAngles = Vector3.forward * PositionRotation[pos];
    }

    /// <summary>
    /// Only rotates the piece; it does not change curPosition or report.
    /// </summary>
    public void SetTargetPosition(bool elapsed = true)
    {
        float time = elapsed ? elapseTimme : 0;
        transform.DORotate(Vector3.forward * PositionRotation[targetPosition], time);
    }

    /// <summary>
    /// Reports 1 or 0 here. The controller starts from these reports, so its count equals the
    /// number of pieces already in place.
    /// </summary>
    void SetRandomPosition(bool elapsed = true)
    {
        float time = elapsed ? elapseTimme : 0;
        int index = UnityEngine.Random.Range(0, positionsList.Count);
        transform.DORotate(Vector3.forward * PositionRotation[positionsList[index]], time);
        curPosition = (Positions) index;
        prevPosPlaced = ChekForPlaced();
        if (OnRotate != null)
            OnRotate(ChekForPlaced() ? 1 : 0); //показывают правильность расположения трубки
    }

    /// <summary>
    /// Advances one step clockwise in Up, Right, Down, Left order, wrapping from Left back to Up.
    /// </summary>
    void UpdateCurPosition()
    {
        int pos = positionsList.IndexOf(curPosition);
        curPosition = pos == positionsList.Count - 1 ? positionsList[0] : positionsList[++pos];
    }

    void ActivateAnimation()
    {
        if (animator != null)
        {
            animator.enabled = true;
        }
    }

    /// <summary>
    /// EasyTouch delivers every touch to every subscribed tube, so each tube ignores touches that
    /// picked another object.
    /// </summary>
    void SetNextPosition(Gesture gesture)
    {
        if (gesture.pickedObject == this.gameObject)
        {
            UpdateCurPosition();
            // Finishes any running tween first. Otherwise a quick second tap would add 90 to a
            // half-turned angle and leave the piece off the grid.
            transform.DOComplete();
            transform.DORotate(-Vector3.forward * 90, elapseTimme, RotateMode.WorldAxisAdd);

            // RotionResult must run before prevPosPlaced is updated, because it compares against
            // the old state.
            if (OnRotate != null)
                OnRotate(RotionResult());
            prevPosPlaced = ChekForPlaced();
            OBTAVEL.AudioController.PlaySound("TubeRotate", OBTAVEL.StreamGroup.FX, 1f);
        }
    }

    /// <summary>
    /// 1 or -1 only when the placed state flips, so the controller's running sum stays equal to the
    /// number of placed pieces.
    /// </summary>
    int RotionResult(){//0-дефолтное состояние, 1-правильно расположена, -1- сбита с позиции, 
        bool curState = ChekForPlaced();
        int result = 0;
        if (curState == prevPosPlaced)  result = 0;
        else if (curState && !prevPosPlaced) result = 1;
        else if (!curState && prevPosPlaced) result = -1;
        return result;
    }

    bool ChekForPlaced()
    {
        switch (tubeType)
        {
            case LevelButton.TubeItemType.Straight:
                // A straight piece looks the same after a half turn, so either direction on the
                // target's axis counts as placed.
                if ((targetPosition == Positions.Right) || (targetPosition == Positions.Left))
                    return (curPosition == Positions.Right) || (curPosition == Positions.Left);
                else
                    return (curPosition == Positions.Up || curPosition == Positions.Down);
            case LevelButton.TubeItemType.Cross:
                // A cross fits in any direction. It reports 1 when scrambled and 0 after every
                // tap.
                return true;
            case LevelButton.TubeItemType.Curve:
            case LevelButton.TubeItemType.Side:
            case LevelButton.TubeItemType.Plug:
                return ((curPosition == targetPosition));
            default:
                return ((curPosition == targetPosition));
        }

    }

    public float GetSize(){
        return thisRenderer.bounds.size.x;
    }

    /// <summary>
    /// Needs thisRenderer, so it can only run after OnEnable.
    /// </summary>
    public void Init(Sprite sprite, LevelButton.TubeItemType type, Positions target, LevelButton.TubeTypes graphics){
        thisRenderer.sprite = sprite;
        tubeType = type;
        targetPosition = target;
        switch (graphics)
        {
            case LevelButton.TubeTypes.Electrics:
                if (type == LevelButton.TubeItemType.Plug)
                {
                    // Only electric plugs get an Animator. It stays disabled until DeActivate runs
                    // at the win.
                    animator = gameObject.AddComponent<Animator>();
                    animator.enabled = false;
                    animator.runtimeAnimatorController = bulbController;
                }

                thisRenderer.color = ElectricColor;
                break;
            case LevelButton.TubeTypes.Petrol:
                thisRenderer.color = TubesColor;
                break;
        }
       
    }

}
