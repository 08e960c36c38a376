using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Has no behaviour; the empty Start and Update still cost per-frame calls.
/// </summary>
public class PlayLevelButton : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
