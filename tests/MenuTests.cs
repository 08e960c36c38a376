/*
 * Plays the MainMenu scene through TestGame and checks the sound and settings framework. The
 * checks read the text lines that Host.Log records for scenes, sounds and vibration.
 * TestGame.Start returns the saved preferences text, and passing it to a later Start stands for a
 * restart that keeps those settings. Since slices the log after a remembered count, so each check
 * sees only the lines its own actions produced.
 */
using System;
using System.Linq;
using Example;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The framework's core and sound, played on the MainMenu scene.
    /// </summary>
    public class MenuTests
    {
        static AudioToggle Toggle(string name)
        {
            return GameObject.Find(name).GetComponent<AudioToggle>();
        }

        static string[] Since(int count)
        {
            return Host.Log.Skip(count).ToArray();
        }

        [Fact]
        public void StartUpAwakesTheFrameworkAndTheMenuPlaysItsMusic()
        {
            TestGame.Start();
            Commands.Wait(0.5f);
            Assert.NotNull(ServiceFade.FindReceiver<SmallBannerLifecycle>());
            // The whole log so far is one scene line, then the menu music on loop.
            Assert.Equal(new[] { "[scene] MainMenu", "[sound] play MenuMusic loop" }, Host.Log.ToArray());

            // One music stream: the next music replaces the menu's.
            AudioController.PlayMusic("MapMusic");
            // Since(2) skips the two startup lines; the new music logs a stop of the old one
            // before it plays.
            Assert.Equal(new[] { "[sound] stop MenuMusic", "[sound] play MapMusic loop" }, Since(2));
        }

        [Fact]
        public void SoundsToggleMutesEveryStreamAndTheSettingHoldsAfterARestart()
        {
            string prefs = TestGame.Start();
            Commands.Wait(0.5f);
            // The Sounds toggle's IsOn tracks the muted state: false at first, true once a click
            // has muted.
            Assert.False(Toggle("Sounds").IsOn);
            // Showing the state wrote nothing.
            Assert.DoesNotContain(Host.Prefs(), line => line.Contains("Mute"));

            Commands.Click("Sounds");
            Assert.True(StreamGroup.FX.Container().IsMuted() && StreamGroup.MUSIC.Container().IsMuted());
            AudioController.PlaySound(Sfxs.Pop2);
            // A muted stream still plays and logs a muted suffix instead of being skipped.
            Assert.Equal("[sound] play " + Sfxs.Pop2 + " muted", Host.Log.Last());

            TestGame.Start(prefs: prefs);
            Commands.Wait(0.5f);
            // After the restart the menu music starts muted, so the click wrote the setting.
            Assert.Contains("[sound] play MenuMusic loop muted", Host.Log);
            Assert.True(Toggle("Sounds").IsOn);
            Commands.Click("Sounds");
            Assert.False(StreamGroup.FX.Container().IsMuted() || StreamGroup.MUSIC.Container().IsMuted());
        }

        [Fact]
        public void MusicToggleHidesAndVibroShowsOnlyOnAPhoneWhereItsClickIsSaved()
        {
            TestGame.Start();
            Commands.Wait(0.1f);
            Assert.NotNull(GameObject.Find("Sounds"));
            Assert.Null(GameObject.Find("Music"));
            // On the default platform neither Music nor Vibro exists; on Android Vibro appears and
            // Music stays absent.
            Assert.Null(GameObject.Find("Vibro"));

            string prefs = TestGame.Start(RuntimePlatform.Android);
            Commands.Wait(0.1f);
            Assert.Null(GameObject.Find("Music"));
            Assert.False(Toggle("Vibro").IsOn);
            Commands.Click("Vibro");
            // Vibro reads IsOn false while vibration is enabled; a click disables vibration, and
            // after the restart IsOn is true until the next click turns vibration back on.
            Assert.False(Vibration.IsEnabled());

            TestGame.Start(RuntimePlatform.Android, prefs);
            Commands.Wait(0.1f);
            Assert.True(Toggle("Vibro").IsOn);
            Assert.False(Vibration.IsEnabled());
            Commands.Click("Vibro");
            Assert.True(Vibration.IsEnabled());
        }

        [Fact]
        public void ClickSoundPlaysEvenWhilePausedAndVibratesWhileVibrationIsOn()
        {
            TestGame.Start(RuntimePlatform.Android);
            Commands.Wait(0.5f);
            // With the listener paused the click sound still plays and a vibration follows, in
            // that order; once Vibro is clicked off only the sound is logged.
            AudioListener.pause = true;
            string click = "[sound] play " + OBTAVELSettings.settings.click_btn_sound;

            int count = Host.Log.Count;
            Commands.Click("Play");
            Assert.Equal(new[] { click, "[vibrate]" }, Since(count));

            Commands.Click("Vibro");
            count = Host.Log.Count;
            Commands.Click("Play");
            Assert.Equal(new[] { click }, Since(count));
        }

        [Fact]
        public void EscapeSwitchesToTheTargetOnlyWhileTheObjectIsActive()
        {
            TestGame.Start();
            Commands.Wait(0.5f);
            GameObject back = GameObject.Find("Back");
            back.SetActive(false);
            // Back is inactive, so Escape must not switch scenes during the two-second wait.
            Commands.Key("Escape");
            Commands.Wait(2);
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

            back.SetActive(true);
            Commands.Key("Escape");
            Commands.Wait(2);
            Assert.Equal("HomeADSBox", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void GameSoundCallsReachTheStreamsAndTheSettingsWrappersTheGroups()
        {
            string prefs = TestGame.Start();
            Commands.Wait(0.1f);
            int count = Host.Log.Count;
            AudioController.PlaySound(Sfxs.Pop2);
            AudioController.PlaySound("Engine", StreamGroup.FX, 0.5f, true);
            AudioController.PlaySound("Theme", StreamGroup.MUSIC);
            AudioController.Play("Whoosh").Pitch(1.05f).Loop(true).IgnorePause().Start();
            // A MUSIC-group sound replaces the menu music and logs its stop first, while FX sounds
            // play alongside.
            Assert.Equal(new[] { "[sound] play " + Sfxs.Pop2, "[sound] play Engine loop", "[sound] stop MenuMusic",
                "[sound] play Theme", "[sound] play Whoosh loop pitch=1.05" }, Since(count));
            AudioSource engine = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.clip.name == "Engine");

            float heard = -1;
            Action<float> hear = v => heard = v;
            GameSettings.OnSoundsVolumeChanged += hear;
            try
            {
                GameSettings.SetSoundsVol(0.5f);
                // Sounds volume 0.5 reaches the event, the getter and the Engine source, whose own
                // 0.5 scales to 0.25.
                Assert.Equal((0.5f, 0.5f, 0.25f), (heard, GameSettings.GetSoundsVol(), engine.volume));
            }
            finally
            {
                // Unsubscribed in finally so the static event doesn't keep this handler for later
                // tests.
                GameSettings.OnSoundsVolumeChanged -= hear;
            }
            GameSettings.SetMusicVol(0.3f);
            Assert.Equal(0.3f, StreamGroup.MUSIC.Container().Volume);

            // Music and sounds share one switch that mutes every stream.
            GameSettings.EnableMusic(false);
            Assert.True(engine.mute && StreamGroup.MUSIC.Container().IsMuted());
            // Turning music off reports both sounds and music as off, and enabling sounds unmutes
            // the Engine again.
            Assert.False(GameSettings.IsSoundsEnabled() || GameSettings.IsMusicEnabled());
            GameSettings.EnableSounds(true);
            Assert.False(engine.mute);

            bool? vibro = null;
            Action<bool> feel = v => vibro = v;
            GameSettings.OnVibroEnabled += feel;
            GameSettings.EnableVibro(false);
            GameSettings.OnVibroEnabled -= feel;
            Assert.Equal(false, vibro);

            PlayerPrefs.SetInt("Language", (int)Languages.Language.German);
            // The language comes straight from the Language pref, and LanguageAudio loads the clip
            // from the folder for that language.
            Assert.Equal((int)Languages.Language.German, GameSettings.GetCurrentLang());
            Assert.Same(Resources.Load<AudioClip>("Sounds/German/Hello"), LanguageAudio.GetSoundByName("Hello"));

            TestGame.Start(prefs: prefs);
            // Both volumes and the vibration switch survive a restart with the saved prefs.
            Assert.Equal((0.5f, 0.3f), (GameSettings.GetSoundsVol(), GameSettings.GetMusicVol()));
            Assert.False(GameSettings.IsVibroEnabled());
        }

        [Fact]
        public void ChangePlanetSavesTheNextPlanetAndLevelsLoadTheirProgress()
        {
            string prefs = TestGame.Start();
            BufferManager.SetVar(Vars.NextPlanet, LevelButton.PlanetType.Islands);
            // ChangePlanet copies NextPlanet into CurPlanet; SaveSettings then persists it as
            // CurrentPlanet, together with the levelComplete2 flag.
            GameSettings.ChangePlanet();
            Assert.Equal(LevelButton.PlanetType.Islands, BufferManager.GetVar<LevelButton.PlanetType>(Vars.CurPlanet));
            PlayerPrefs.SetInt("levelComplete2", 1);
            GameSettings.SaveSettings();

            TestGame.Start(prefs: prefs);
            Assert.Equal((int)LevelButton.PlanetType.Islands, PlayerPrefs.GetInt("CurrentPlanet"));
            Assert.False(GameSettings.isLevelComplete(1));
            // Before loading, isLevelComplete(1) is false; LoadLevels(4) gives three flags, with
            // levelComplete2's value at index 1.
            GameSettings.LoadLevels(4);
            Assert.Equal(new[] { 0, 1, 0 }, GameSettings.levelsComplete);
            Assert.True(GameSettings.isLevelComplete(1));
            Assert.False(GameSettings.isLevelComplete(0));
        }
    }
}
