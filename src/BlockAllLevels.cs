/*
 * Sets MapController's isLevelSelected flag when BlockLevels is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockAllLevels : MonoBehaviour {
public void BlockLevels()
{
	MapController.Instance.isLevelSelected=true;
}
}
