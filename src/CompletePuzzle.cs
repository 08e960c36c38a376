/*
 * Raises a static event to announce a finished puzzle, logging first and doing nothing when no one
 * has subscribed.
 */
using UnityEngine;

public class CompletePuzzle : MonoBehaviour {
    public delegate void CompleteCallBack();
    public static event CompleteCallBack CompletePuzzleAnimationEvent;

    public void CompletePuzzleAnimation()
    {
        if( CompletePuzzleAnimationEvent != null )
        {
            print("completePuzzle");
            CompletePuzzleAnimationEvent.Invoke();
        }
    }
}
