/*
 * Runs a connect-the-dots ring puzzle: one point is spawned under each child of PointsGroup, and
 * taps arrive through EnCirclePoint's static event. The first tap fixes a start, and the second
 * must be one of its two ring neighbours, which picks a direction. After that, allPoints is
 * reordered so the remaining points must be tapped in ring order, ending back on the start. Each
 * joined point is numbered and linked to the previous one, and a rubber-band line follows the
 * pointer while a touch is held. On closing the ring the picture scales in, and FinishEncircle is
 * raised later.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using OBTAVEL;

public class EnCircleController : MonoBehaviour {
    public SpriteRenderer picture;
    public Transform PointsGroup;
    public GameObject PointPrefab;
    public List<EnCirclePoint> allPoints;

    public delegate void CallBack();
    public static event CallBack FinishEncircle;

    LineRenderer line;
    /// <summary>
    /// Counts connections so far and is the number shown on the latest point; after the first two
    /// taps, completeIndex - 2 indexes the next expected point in the reordered allPoints.
    /// </summary>
    int completeIndex;
    bool isStartPointSelected;
    bool isDirectionSelected;
    bool isTouchActive;
    bool isConnecting = true;
    /// <summary>
    /// Raised by 0.05 before each connection sound, so from 0.5 the first sound plays at 0.55 and
    /// the fifth at 0.75.
    /// </summary>
    float pitch;

    EnCirclePoint lastPoint;
    EnCirclePoint startPoint;
    /// <summary>
    /// Filled once, with the start's previous point at index 0 and its next point at index 1; that
    /// index is cast to Directions, so previous means Left and next means Right.
    /// </summary>
    public List<EnCirclePoint> neighbourPoints = new List<EnCirclePoint>();
    public enum Directions {Left, Right};
    public Directions direction;

    void Start()
    {
        InitPoints();
        InitLineRenderer();
        isConnecting = true;
        picture.transform.localScale = Vector2.zero;
        pitch = 0.5f;
    }

    private void InitPoints()
    {
        // The order of PointsGroup's children sets the ring order used for neighbours and for the
        // tapping sequence.
        foreach (Transform t in PointsGroup)
        {
            GameObject go = Instantiate(PointPrefab,t.position,Quaternion.identity);
            allPoints.Add(go.GetComponent<EnCirclePoint>());
            allPoints[allPoints.Count - 1].transform.parent = t;
        }
    }

    #region eventmethods
    void OnEnable()
    {
        EasyTouch.On_TouchStart += SetTouchPosition;
        EasyTouch.On_TouchUp    += ReleaseTOuch;
        EnCirclePoint.ActivatePiontEvent += ActivatePoint;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= SetTouchPosition;
        EasyTouch.On_TouchUp    -= ReleaseTOuch;
        EnCirclePoint.ActivatePiontEvent -= ActivatePoint;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= SetTouchPosition;
        EasyTouch.On_TouchUp    -= ReleaseTOuch;
        EnCirclePoint.ActivatePiontEvent -= ActivatePoint;
    }

    void ActivatePoint(EnCirclePoint point)
    {
        // First tap picks the start, the second must be a neighbour and sets the direction, later
        // taps must follow that sequence; only a connected point plays its sound.
        if (!isStartPointSelected)
        {
            AudioController.Play("EncirclePointComplete").Pitch(pitch += 0.05f).Start();
            SetNeighbourPoints(point);
            isStartPointSelected = true;
            lastPoint = point;
            startPoint = lastPoint;
            point.DeActivate();
            completeIndex++;
            point.SetNumber(completeIndex);

        }
        else if (!isDirectionSelected)
        {
            if (neighbourPoints.Contains(point))
            {
                AudioController.Play("EncirclePointComplete").Pitch(pitch += 0.05f).Start();
                direction = (Directions)neighbourPoints.IndexOf(point);
                isDirectionSelected = true;
                CreateSequenceFromPoint(point, direction);
                // The start point is re-enabled so the final tap can close the ring onto it.
                lastPoint.Activate();
                lastPoint.SetTarget(point.transform.position);
                lastPoint = point;

                completeIndex++;
                point.SetNumber(completeIndex);
                point.DeActivate();
            }
        }
        else
        {
            // With five points, start at 2 and then 3 (Right), allPoints becomes 4,0,1,2,3;
            // completeIndex 2 expects 4, then 0, 1 and finally 2, the start, bringing
            // completeIndex to 6.
            if (point.Equals(allPoints[completeIndex - 2]))
            {
                AudioController.Play("EncirclePointComplete").Pitch(pitch += 0.05f).Start();
                lastPoint.SetTarget(point.transform.position);
                lastPoint = point;

                completeIndex++;
                point.DeActivate();

                CheckForWin();

                // The closing tap on the start skips renumbering, so the start keeps its 1.
                if (completeIndex <= allPoints.Count)
                    point.SetNumber(completeIndex);
            }
        }
    }

    void Win()
    {
        print("Win");
        OBTAVEL.AudioController.PlaySound( "EncirclePuzzleComplete" , OBTAVEL.StreamGroup.FX);
        isConnecting = false;
        // The picture is reset to zero and then scales to full size over 0.5 s; isConnecting now
        // stays false, which stops the rubber band.
        picture.transform.localScale = Vector2.zero;
        picture.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutSine).OnComplete(() => {
            if (FinishEncircle != null)
            {
                // Fires 3 s after the picture finishes scaling in, if a subscriber is still there.
                DOVirtual.DelayedCall(3, () => { if (FinishEncircle != null) FinishEncircle(); });
            }
        });
    }

    void CheckForWin()
    {
        // One more than the point count because the start is tapped twice, first and last.
        if (completeIndex == allPoints.Count + 1)
        {
            Win();
        }
    }

    void ReleaseTOuch(Gesture gesture)
    {
        isTouchActive = false;
    }

    void SetTouchPosition(Gesture gesture)
    {
        if (!isTouchActive)
        {
            isTouchActive = true;
        }
    }
    #endregion
    #region drawingLines
    void InitLineRenderer()
    {
        line = GetComponent<LineRenderer>();
    }

    void DrawLine()
    {
        // The line is cleared every frame, so the rubber band vanishes as soon as any condition
        // fails.
        line.SetVertexCount(0);
        if (completeIndex > 0 && isTouchActive && isConnecting)
        {
            line.SetVertexCount(2);
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            line.SetPosition(0, lastPoint.transform.position);
            line.SetPosition(1, pos);
        }
    }
    #endregion
    #region startDirectionSelection

    void SetNeighbourPoints(EnCirclePoint point)
    {
        int index = allPoints.IndexOf(point);
        // Wraps at both ends so the list's first and last points are neighbours on the ring.
        if (index == allPoints.Count - 1)
        {
            neighbourPoints.Add(allPoints[index - 1]);
            neighbourPoints.Add(allPoints[0]);
        }
        else if (index == 0)
        {
            neighbourPoints.Add(allPoints[allPoints.Count - 1]);
            neighbourPoints.Add(allPoints[1]);
        }
        else
        {
            neighbourPoints.Add(allPoints[index - 1]);
            neighbourPoints.Add(allPoints[index + 1]);
        }
    }

    void CreateSequenceFromPoint(EnCirclePoint fromPoint, Directions dir)
    {
        List<EnCirclePoint> newSequence = new List<EnCirclePoint>();
        int index = allPoints.IndexOf(fromPoint);
        if (dir == Directions.Left)
        {
            // Walks backwards from just before fromPoint and wraps to the end, so fromPoint itself
            // closes the new list; the Right branch mirrors this going forwards.
            for (int i = index - 1; i >= 0; i--)
            {
                newSequence.Add(allPoints[i]);
            }
            for (int i = allPoints.Count - 1; i >= index; i--)
            {
                newSequence.Add(allPoints[i]);
            }
        }
        else
        {
            for (int i = index + 1; i < allPoints.Count; i++)
            {
                newSequence.Add(allPoints[i]);
            }
            for (int i = 0; i <= index; i++)
            {
                newSequence.Add(allPoints[i]);
            }
        }

        allPoints = newSequence;
    }

    #endregion

    void Update()
    {
        DrawLine();
    }
}
