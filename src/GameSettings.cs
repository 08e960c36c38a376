/*
 * Holds static game settings kept in PlayerPrefs: the current planet, which StaticAwake reads and
 * copies into BufferManager's CurPlanet, and a list of completed-level flags. ChangePlanet copies
 * NextPlanet into CurPlanet and saves it as an int. LoadLevels fills the flags once, and
 * isLevelComplete answers false until then. The obsolete region forwards older audio, vibration
 * and language calls to the audio groups, Vibration and LocalizationManager; the members marked as
 * errors do nothing.
 */
using OBTAVEL;
using System;
using System.Collections.Generic;
using UnityEngine;

public enum Scene
{
    Main_Menu,
    Level_map,
    Astronaut,
    Earth,
    Moon,
    Mars,
    Themercury
}

public static class GameSettings
{
    /// <summary>
    /// Once set, later LoadLevels calls are ignored, even with a different count.
    /// </summary>
    private static bool levels_loaded;
    public static List<int> levelsComplete { get; private set; }

    [AwakeStaticAttribute(false)]
    public static void StaticAwake()
    {
        AwakeStatic.Done(typeof(GameSettings));
        // Defaults to 1, as the field initializer, when "CurrentPlanet" was never saved.
        current_planet = PlayerPrefs.GetInt("CurrentPlanet", 1);
        // The stored int is cast to PlanetType before buffering.
        BufferManager.SetVar(Vars.CurPlanet, (LevelButton.PlanetType)GameSettings.current_planet);
    }

    public static bool isLevelComplete(int level)
    {
        if (levels_loaded)
        {
            // Index level holds the flag saved under key level + 1, so level must be below the
            // count passed to LoadLevels minus one.
            return levelsComplete[level] == 1;
        }
        else return false;
    }

    public static void ChangePlanet()
    {
        // NextPlanet must already be in BufferManager; CurPlanet is then read back as an int for
        // saving.
        LevelButton.PlanetType planetType = BufferManager.GetVar<LevelButton.PlanetType>(Vars.NextPlanet);
        BufferManager.SetVar(Vars.CurPlanet, planetType);
        PlayerPrefs.SetInt("CurrentPlanet", BufferManager.GetVar<int>(Vars.CurPlanet));
        PlayerPrefs.Save();
    }

    public static void LoadLevels(int count)
    {
        if (!levels_loaded)
        {
            levelsComplete = new List<int>();
            // Keys start at 1: LoadLevels(4) reads levelComplete1 to levelComplete3 into indices 0
            // to 2.
            for (int i = 1; i < count; i++)
            {
                int value = PlayerPrefs.GetInt("levelComplete" + i, 0);
                levelsComplete.Add(value);
            }
            
            levels_loaded = true;
        }
    }

    public static void SaveSettings()
    {
        PlayerPrefs.Save();
    }




    #region OBSOLETE
    [Obsolete("Better use OBTAVEL.AudioController.GetGroup( StreamGroup.MUSIC ).OnGroupVolumeChanged instead")]
    public static event Action<float> OnMusicVolumeChanged
    {
        // Handlers go straight onto the music group's event and are stored there, not in this
        // class.
        add { StreamGroup.MUSIC.Container().OnGroupVolumeChanged += value; }
        remove { StreamGroup.MUSIC.Container().OnGroupVolumeChanged -= value; }
    }

    [Obsolete("Better use OBTAVEL.AudioController.GetGroup( StreamGroup.FX ).OnGroupVolumeChanged instead")]
    public static event Action<float> OnSoundsVolumeChanged
    {
        add { StreamGroup.FX.Container().OnGroupVolumeChanged += value; }
        remove { StreamGroup.FX.Container().OnGroupVolumeChanged -= value; }
    }

    [Obsolete("Better use  OBTAVEL.AudioController.GetGroup( StreamGroup.FX ).OnGroupMuted instead", true)]
    public static event Action<bool> OnSoundsEnabled { add { } remove { } }


    [Obsolete("Better use Vibration.OnVibroEnabled instead")]
    public static event Action<bool> OnVibroEnabled
    {
        add { Vibration.OnVibroEnabled += value;  }
        remove { Vibration.OnVibroEnabled -= value;  }
    }

    [Obsolete("Better use OBTAVEL.AudioController.GetGroup( StreamGroup.MUSIC ).OnGroupMuted instead", true)]
    public static event Action<bool> OnMusicEnabled { add { } remove { } }




    [Obsolete("Better use Vibration.IsEnabled() instead")]
    public static bool IsVibroEnabled()
    {
        return Vibration.IsEnabled();
    }

    [Obsolete("Better use Vibration.SetEnabled() instead")]
    public static void EnableVibro(bool param)
    {
        Vibration.SetEnabled(param, true);
    }


    [Obsolete("Better use !StreamGroup.MUSIC.Container().IsMuted() instead")]
    public static bool IsMusicEnabled()
    {
        // Reports the FX group's mute state, not the music group's, because it goes through
        // IsSoundsEnabled.
        return IsSoundsEnabled();
    }

    [Obsolete("Better use StreamGroup.FX.Container().SetMuted(bool) instead")]
    public static void EnableMusic(bool param)
    {
        // Routes to EnableSounds, which mutes or unmutes every stream, not only music.
        EnableSounds(param);
    }


    [Obsolete("Better use !StreamGroup.FX.Container().IsMuted() instead")]
    public static bool IsSoundsEnabled()
    {
       return StreamGroup.FX.Container().IsMuted() == false;
    }

    [Obsolete("Better use StreamGroup.FX.Container().SetMuted(bool) instead")]
    public static void EnableSounds(bool param)
    {
        // true unmutes all streams and false mutes them.
        OBTAVEL.Audio.AudioControllerBase.MuteAllStreams(!param, true);
    }


    [Obsolete("Better use StreamGroup.MUSIC.Container().Volume instead")]
    public static float GetMusicVol()
    {
       return StreamGroup.MUSIC.Container().Volume;
    }

    [Obsolete("Better use OBTAVEL.AudioController.GetGroup(StreamGroup.MUSIC).SetVolume() instead")]
    public static void SetMusicVol(float param)
    {
        StreamGroup.MUSIC.Container().SetVolume(param, true);
    }


    [Obsolete("Better use OBTAVEL.AudioController.GetGroup(StreamGroup.FX).Volume instead")]
    public static float GetSoundsVol()
    {
        return StreamGroup.FX.Container().Volume;
    }

    [Obsolete("Better use OBTAVEL.AudioController.GetGroup(StreamGroup.FX).SetVolume instead")]
    public static void SetSoundsVol(float param)
    {
        StreamGroup.FX.Container().SetVolume(param, true);
    }


    [Obsolete("Better use Languages.GetLanguage() instead")]
    public static int GetCurrentLang()
    {
        // The language enum is returned as its int value.
        return (int)LocalizationManager.GetLanguage();
    }

    [Obsolete("Logic moved to Languages.SetLanguage", true)]
    public static void SetCurrentLang(Languages.Language lang)
    {
    }

    #endregion

    /// <summary>
    /// Static initializers run before any static method here, so StaticAwake always overwrites this
    /// value.
    /// </summary>
    private static int current_planet = 1;
}
