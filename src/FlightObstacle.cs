/*
 * Builds one pooled obstacle group. Each child tagged planetObstacle becomes a sprite with a
 * polygon collider, and one coin sits at a random child tagged coin. While active, the group falls
 * at FlightController.ObstacleVelocity. Once it is far enough below the screen, it hides, returns
 * to the spawner, gets a new look and reports itself so the controller can pool it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlightObstacle : MonoBehaviour {
    public delegate void CallBack (FlightObstacle ob);
    public static event CallBack OnObstacleReachScreenBottom;
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer> ();
    private List<Transform> saperateObstacleList = new List<Transform> ();
    private List<PolygonCollider2D> obstaclesCollliders;
    private List<Transform> coinsList = new List<Transform> ();
    Coin coin;

    public void Init () {

        // Iterating a Transform visits only its direct children.
        foreach (Transform t in this.transform) {

            if (t.tag == "planetObstacle") {
                saperateObstacleList.Add (t);
                spriteRenderers.Add (saperateObstacleList[saperateObstacleList.Count - 1].gameObject.AddComponent<SpriteRenderer> ());

            }
            else if(t.tag == "coin")
            {
                coinsList.Add(t);
            }

        }
        coin=Instantiate (FlightController.Instance.coinPrefab).GetComponent<Coin>();
        coin.Activate();
        coin.transform.parent=transform;
        coin.transform.position=coinsList[Random.Range (0, coinsList.Count)].transform.position;
        UpdateSet();
    }

    public void UpdateSet () {
        // Reshuffles the shared sprite list and gives the i-th renderer the i-th entry, so parts
        // take different entries. The list must hold at least as many sprites as this group has
        // parts.
        FlightController.Instance.obstaclesSprites = OBTAVEL.Utils.Shuffle<Sprite> (FlightController.Instance.obstaclesSprites);
        for (var i = 0; i < spriteRenderers.Count; i++) {
            spriteRenderers[i].sprite = FlightController.Instance.obstaclesSprites[i];

            Transform go = saperateObstacleList[i];
            Destroy (go.gameObject.GetComponent<PolygonCollider2D> ());
            go.localScale = Vector3.one * Random.Range (0.3f, 0.4f);
            // A freshly added PolygonCollider2D traces the sprite just assigned, so the collider
            // is rebuilt after each sprite change.
            go.gameObject.AddComponent<PolygonCollider2D> ();
        }
        coin.Activate();
        coin.transform.position=coinsList[Random.Range (0, coinsList.Count)].transform.position;
        // Leaves the group hidden until FlightController releases it.
        gameObject.SetActive(false);

    }

    private void CheckPosition () {
        // Recycles only after the pivot falls 3 units past the screen bottom.
        if (transform.position.y < (OBTAVEL.GetScreen.bottom - 3)) {
            gameObject.SetActive (false);
            transform.position = FlightController.Instance.obstacleSpawnerTransform.position;
            UpdateSet ();

            if (OnObstacleReachScreenBottom != null) {
                OnObstacleReachScreenBottom (this);
            }
        }
    }

    private void Update () {
        transform.position -= Vector3.up * FlightController.ObstacleVelocity * Time.deltaTime;
        CheckPosition ();
    }
}
