using UnityEngine;
using DG.Tweening;

public partial class PuzzleController
{
    /// <summary>
    /// Frees the pieces held by pause; placed pieces stay locked.
    /// </summary>
    public void resume()
    {
        if (Resume != null)
        {
            Resume();
        }
    }

    /// <summary>
    /// The next hidden piece takes the visible slot of the piece just placed and grows in there,
    /// as the first pieces do, before it can be dragged.
    /// </summary>
    private void showNextItem(PuzzleItemController placed)
    {
        PuzzleItemController next = hiddenPieces[0];
        hiddenPieces.RemoveAt(0);

        next.placeholder = placed.placeholder;
        next.transform.DOKill();
        next.transform.position = new Vector3(placed.placeholder.position.x, placed.placeholder.position.y, next.transform.position.z);
        next.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() =>
        {
            next.GetComponent<Collider2D>().enabled = true;
        });
    }
}
