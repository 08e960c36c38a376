using UnityEngine;
using OBTAVEL.Audio;

public class MainMenuController : MonoBehaviour {



	// Use this for initialization
	void Start ()
	{
	    // Menu music plays looped at full volume.
	    AudioControllerBase.PlayMusic ("MenuMusic", 1f, true);
	}
	
	
}
