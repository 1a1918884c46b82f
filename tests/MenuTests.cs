/*
 * Checks the menu scene through the Game helpers: what the first start writes to PlayerPrefs and
 * what later starts keep, the theme, the highscore display and reset, the options canvas with its
 * sound and vibration toggles, the story pages, quitting, and the loading screen before play
 * starts the game. No constructor sets a preference, so each test is a first start unless it
 * writes MenuFirst itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game {
    [Fact]
    public void FirstStartTurnsSettingsOnPlaysTheThemeAndSoundFollowsTheSetting() {
        Load("MenuScene");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("VibrateEnabled"));
        var theme = Find<MainMenuController>().GetComponent<AudioSource>();
        Assert.True(theme.isPlaying && theme.loop);
        Assert.Equal("MenuTheme", theme.clip.name);
        Assert.Null(GameObject.Find("LoadingScreen"));

        // Changing the preference alone is enough: the menu follows it and pauses the audio one
        // frame later.
        PlayerPrefs.SetInt("SoundEnabled", 0);
        Frames(1);
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void LaterStartsKeepTheSettings() {
        // With MenuFirst set the stored values stay: sound remains 0 and vibration, never written,
        // reads 0.
        PlayerPrefs.SetInt("MenuFirst", 1);
        PlayerPrefs.SetInt("SoundEnabled", 0);
        Load("MenuScene");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.Equal(0, PlayerPrefs.GetInt("VibrateEnabled"));
    }

    [Fact]
    public void HighscoreIsShownAndResetToZero() {
        PlayerPrefs.SetFloat("Highscore", 42);
        Load("MenuScene");
        var highscore = Find<HighscoreTextController>().highscore;
        Assert.Equal("HIGH : 42", highscore.text);
        // The click's frame updates both the shown text and the stored value.
        Click("resethigh");
        Assert.Equal("HIGH : 0", highscore.text);
        Assert.Equal(0, PlayerPrefs.GetFloat("Highscore"));
    }

    [Fact]
    public void OptionsOpenAndGoBackToTheMenu() {
        Load("MenuScene");
        var options = Find<OptionsButtonController>();
        Click("options");
        Assert.True(options.optionsCanvas.enabled && !options.menuCanvas.enabled);
        Click("back");
        Assert.True(options.menuCanvas.enabled && !options.optionsCanvas.enabled);
    }

    [Fact]
    public void SoundToggleFlipsTheSettingAndTheGameHonoursIt() {
        Load("MenuScene");
        var sound = Find<OptionsButtonController>().soundImage;
        Click("options");
        Click("sound");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.True(AudioListener.pause);
        Assert.Equal("Disabled", sound.sprite.name);
        Click("sound");
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.False(AudioListener.pause);
        Assert.Equal("Enabled", sound.sprite.name);

        Click("sound");
        // Sound is left off and the pause forced off, so GameScene passes only by applying the
        // stored setting itself.
        AudioListener.pause = false;
        Load("GameScene");
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void VibrationToggleFlipsTheSettingAndTheSprite() {
        Load("MenuScene");
        var vibrate = Find<OptionsButtonController>().vibrateImage;
        Click("options");
        Click("vibrate");
        Assert.Equal(0, PlayerPrefs.GetInt("VibrateEnabled"));
        Assert.Equal("Disabled", vibrate.sprite.name);
        Click("vibrate");
        Assert.Equal(1, PlayerPrefs.GetInt("VibrateEnabled"));
        Assert.Equal("Enabled", vibrate.sprite.name);
    }

    [Fact]
    public void StoryShowsEachFrameOnATapAndClosesAfterTheLast() {
        Load("MenuScene");
        var story = GameObject.Find("Story").GetComponent<Image>();
        Assert.False(story.enabled);
        Click("story");
        Assert.True(story.enabled);
        Assert.Equal("StoryFrame1", story.sprite.name);
        // Each Mouse0 press advances one page; two more after StoryFrame2 close the story, and
        // opening it again starts over at StoryFrame1.
        Press(KeyCode.Mouse0);
        Assert.Equal("StoryFrame2", story.sprite.name);
        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        Assert.False(story.enabled);
        Click("story");
        Assert.Equal("StoryFrame1", story.sprite.name);
    }

    [Fact]
    public void EscapeOrTheExitButtonQuits() {
        Load("MenuScene");
        Press(KeyCode.Escape);
        Assert.True(Application.hasQuit);
        // Cleared so the exit button's quit is seen on its own.
        Application.hasQuit = false;
        Click("exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenAndStartsTheGame() {
        Load("MenuScene");
        // Clicking without a frame shows the loading screen at once; two frames later GameScene is
        // active and the run has begun.
        Assert.True(Scenes.Click("play"));
        Assert.NotNull(GameObject.Find("LoadingScreen"));
        Frames(2);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.True(Player.distanceTravelled > 0);
    }
}
