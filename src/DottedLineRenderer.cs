/*
 * Each frame, stretches the attached line from this object to the target given by SetTarget, and
 * does nothing until a target is set.
 */
using UnityEngine;

public class DottedLineRenderer : MonoBehaviour {
    LineRenderer lR;
    Transform target;
	// Use this for initialization
	void Start () {
        lR = GetComponent<LineRenderer>();
	}
	
    public void SetTarget( Transform tgt)
    {
        target = tgt;
    }

	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            lR.SetPosition(0, transform.position);
            lR.SetPosition(1, target.position);
            // Tiles the texture once per two whole units: a 5.8-unit line truncates to 5, giving a
            // scale of 2.5.
            lR.material.mainTextureScale = new Vector2((int)Vector2.Distance(transform.position, target.position) * 0.5f, 1f);
        }
	}
}
