/*
 * Runs the game one frame at a time for the tests: the constructor resets shared static state and
 * opens a fresh PlayerPrefs file, and the helpers load scenes, step frames, press keys, click
 * buttons, find objects and capture console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the start does: example/'s scenes, frames, keys and button clicks; each test with its own PlayerPrefs.
public abstract class Game {
    /// <summary>
    /// xUnit builds a new instance per test and parallel runs are off, so this reset keeps each
    /// test from inheriting the last one's time scale, audio pause, platform, quit flag or held
    /// keys.
    /// </summary>
    protected Game() {
        PlayerPrefs.Open(Path.GetTempFileName());
        Time.timeScale = 1;
        AudioListener.pause = false;
        Application.platform = RuntimePlatform.WindowsPlayer;
        Application.hasQuit = false;
        Input.held.Clear();
        Input.acceleration = Vector3.zero;
        Scenes.Register();
    }

    /// <summary>
    /// The load takes effect at the end of a frame, so the second frame is the new scene's own.
    /// </summary>
    protected static void Load(string scene) {
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    protected static void Frames(int count) {
        for (int i = 0; i < count; i++) {
            Engine.Step();
        }
    }

    protected static void Press(KeyCode key) {
        Input.down.Add(key);
        Engine.Step();
    }

    protected static void Click(string button) {
        // Scenes.Click returns false for an unknown button, which fails here with the button's
        // name.
        Assert.True(Scenes.Click(button), "no button " + button);
        Engine.Step();
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType<T>();
    protected static PlayerControllerScript Player => Find<PlayerControllerScript>();
    protected static ScoreTextController Score => Find<ScoreTextController>();

    protected static string Output(Action play) {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            play();
        } finally {
            // Restored in finally, so a failing play does not leave the console redirected.
            Console.SetOut(before);
        }
        return output.ToString();
    }

    // Flies with the keys alone toward the target (else the next ring), dashing once it is within dashAt, until done.
    protected static void Fly(Func<bool> done, Func<Component> target = null, float dashAt = 0) {
        var player = Player;
        for (int frame = 0; frame < 3000 && player != null && !done(); frame++) {
            Component goal = target?.Invoke();
            if (goal == null) {
                // Of uncollected rings at x -20, -3 and 2, this picks -3: the largest x still
                // below 1.
                goal = FindAll<RingControllerScript>().Where(r => !r.isCollected && r.transform.position.x < 1).OrderBy(r => -r.transform.position.x).FirstOrDefault();
            }
            var way = (goal != null ? goal.transform.position : new Vector3(0, 1, 0)) - player.transform.position;
            Input.held.Clear();
            if (Math.Abs(way.z) > 0.3f) {
                Input.held.Add(way.z > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
            }
            if (way.y > 0.5f && player.rb.velocity.y <= 0) {
                Input.down.Add(KeyCode.Space);
            }
            // -way.x is how far the goal lies toward -x; with dashAt 8, a goal 6 ahead gets
            // LeftShift on every frame from then on.
            if (dashAt > 0 && -way.x < dashAt) {
                Input.down.Add(KeyCode.LeftShift);
            }
            Engine.Step();
        }
        Input.held.Clear();
        Assert.True(done(), "the flight did not get there");
    }
}
