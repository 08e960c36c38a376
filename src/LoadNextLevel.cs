/*
 * Moves the shared level profile on to the following level after a level is played. Awake hides
 * this object when the current level is the last one in the map's list. Load writes the next
 * button's profile, planet, scene and landing sprite into BufferManager.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine.UI;

public class LoadNextLevel : MonoBehaviour
{
    public GoToSceneButton gotoScene;

    private bool isToload;

    public void Awake()
    {
        // This is true only for the last level, whose number equals the list count when buttons
        // are numbered 1 to N.
        if (BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber ==
            BufferManager.GetVar<List<LevelButton>>(Vars.LevelsList).Count)
        {
            gameObject.SetActive(false);
            isToload = false;
        }
        else
        {
            gameObject.SetActive(true);
            isToload = true;
        }
    }

    public void Load()
    {
        if (isToload)
        {
            var cur = BufferManager.GetVar<LevelButton>(Vars.LevelProfile).levelNumber;
            // The list index is zero-based and level numbers start at 1, so index cur picks the
            // following level. For example, level 3 reads index 3, which is the fourth button.
            var next = BufferManager.GetVar<List<LevelButton>>(Vars.LevelsList)[cur];

            BufferManager.SetVar(Vars.LevelProfile, next);
            BufferManager.SetVar(Vars.NextPlanet, next.planetType);
            BufferManager.SetVar(Vars.SceneToPlay, (Scenes) next.gameType);
            BufferManager.SetVar(Vars.LandingPlanet, next.landingPlanetSprite);
        }
    }
}
