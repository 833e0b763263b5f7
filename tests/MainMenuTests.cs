/*
 * Drives the main menu through Play and checks the results. Each test opens scene 0 with chosen
 * saved values, sends typed commands such as clicks, slides, keys and waits, then checks UI
 * widgets, engine globals, PlayerState statics and PlayerPrefs. Play.Open wipes objects, statics
 * and prefs before each test, and tests run one at a time, so a test sees only its own saves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void MenuOpensWithTheSavedSettings()
    {
        // A saved fullscreen of 0 must give an unchecked toggle and MaximizedWindow, and fpsCap 30
        // must check FPS30 and uncheck FPS60.
        Play.Open(0, "fpsCap", 30, "fullscreen", 0, "audioVolume", 0.4f);
        Play.Run("click Settings");
        Assert.True(Play.Get<Toggle>("FPS30").isOn);
        Assert.False(Play.Get<Toggle>("FPS60").isOn);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.False(Play.Get<Toggle>("Fullscreen").isOn);
        Assert.Equal(FullScreenMode.MaximizedWindow, Screen.fullScreenMode);
        Assert.Equal(0.4f, Play.Get<Slider>("Volume").value);
        Assert.Equal(0.4f, Play.Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void DefaultsAreSixtyFullscreenAndFullVolume()
    {
        // With nothing saved, the menu falls back to 60 fps, fullscreen on and volume 1.
        Play.Open(0);
        Play.Run("click Settings");
        Assert.True(Play.Get<Toggle>("FPS60").isOn);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(Play.Get<Toggle>("Fullscreen").isOn);
        Assert.Equal(1f, Play.Get<Slider>("Volume").value);
    }

    [Fact]
    public void ContinueKeepsTheSavedProgress()
    {
        // Continue must load the Lobby without overwriting saves, so 50, 3 and 6f reach
        // PlayerState unchanged.
        Play.Open(0, "soulCoins", 50, "swordDamage", 3, "maxSpeed", 6f);
        Assert.Contains("scene: Lobby", Play.Run("click Continue"));
        Assert.Equal((50, 3, 6f), (PlayerState.soulCoins, PlayerState.swordDamage, PlayerState.maxSpeed));
    }

    [Fact]
    public void NewGameSeedsTheDefaultsAgain()
    {
        // Every value here differs from its default, so each field checked below proves New Game
        // replaced it.
        Play.Open(0, "soulCoins", 50, "swordDamage", 3, "bowDamage", 2, "maxHealth", 7, "enemyDamage", 4, "enemyHealth", 6,
            "enemySpawnCap", 9, "bowPierce", 3, "swordRadius", 2f, "maxSpeed", 6f);
        Assert.Contains("scene: Lobby", Play.Run("click NewGame"));
        Assert.Equal((0, 1, 1, 5, 1, 3, 5, 1), (PlayerState.soulCoins, PlayerState.swordDamage, PlayerState.bowDamage, PlayerState.maxHealth,
            PlayerState.enemyDamage, PlayerState.enemyHealth, PlayerState.enemySpawnCap, PlayerState.bowPierce));
        Assert.Equal((1, 1f, 4f), (PlayerState.soulsPerKill, PlayerState.swordRadius, PlayerState.maxSpeed));
        // The saved swordDamage goes from 3 to 1, so New Game also writes the defaults back to the
        // prefs.
        Assert.Equal(1, PlayerPrefs.GetInt("swordDamage"));
    }

    [Fact]
    public void SettingsOpensAndBackReturns()
    {
        Play.Open(0);
        Play.Run("click Settings");
        // Active goes through GameObject.Find, so a hidden panel counts as not active.
        Assert.True(Play.Active("SettingsPanel") && !Play.Active("MainMenu"));
        Play.Run("click Back");
        Assert.True(Play.Active("MainMenu") && !Play.Active("SettingsPanel"));
    }

    [Fact]
    public void VolumeIsSavedAndReadBackAfterARestart()
    {
        Play.Open(0);
        Play.Run("click Settings", "slide Volume 0.3");
        Assert.Equal(0.3f, Play.Get<AudioSource>("Music").volume);
        // The volume must reach the prefs as well as the source. Open deletes all prefs, so 0.3 is
        // passed again to simulate the restart.
        PlayerPrefs.Reload();
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("audioVolume"));
        Play.Open(0, "audioVolume", 0.3f);
        Play.Run("click Settings");
        Assert.Equal(0.3f, Play.Get<Slider>("Volume").value);
    }

    [Fact]
    public void FullscreenToggleSavesAndSetsTheMode()
    {
        Play.Open(0);
        // Fullscreen starts on by default, so one click turns it off, and the saved value becomes
        // 0.
        Play.Run("click Settings", "click Fullscreen");
        Assert.Equal(FullScreenMode.MaximizedWindow, Screen.fullScreenMode);
        Assert.Equal(0, PlayerPrefs.GetInt("fullscreen"));
    }

    [Fact]
    public void FpsToggleSavesAndAppliesTheCap()
    {
        Play.Open(0);
        Play.Run("click Settings", "click FPS144");
        // One choice sets both the live frame cap and the saved cap, and it unchecks the previous
        // choice.
        Assert.Equal((144, 144), (Application.targetFrameRate, PlayerPrefs.GetInt("fpsCap")));
        Assert.False(Play.Get<Toggle>("FPS60").isOn);
        // Clicking the selected option again leaves it checked, so the options can never all be
        // off.
        Play.Run("click FPS144");
        Assert.True(Play.Get<Toggle>("FPS144").isOn);
    }

    [Fact]
    public void ExitQuits()
    {
        Play.Open(0);
        // Exit shows up in the command output and also sets the engine's quit flag.
        Assert.Contains("quit", Play.Run("click Exit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MusicPlaysOnThroughScenesAndIsMadeOnce()
    {
        Play.Open(0);
        AudioSource music = Play.Get<AudioSource>("Music");
        Assert.True(music.isPlaying);
        Play.Run("wait 3.5");
        Assert.True(music.isPlaying);
        // This goes to the Lobby, opens the pause menu with Escape and leaves it, which loads the
        // menu again.
        Play.Run("click Continue", "key Escape", "click Leave", "wait 0.1");
        // FindObjectsOfTypeAll also counts inactive objects, so exactly one Music exists after the
        // menu loads again.
        Assert.Single(Resources.FindObjectsOfTypeAll<Music>());
        Assert.True(music.isPlaying);
        // The menu's new slider sets the music that went on playing.
        Play.Run("click Settings", "slide Volume 0.2");
        Assert.Equal(0.2f, music.volume);
    }
}
