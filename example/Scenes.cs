// Stand-in for the Unity editor's scenes: MenuScene and GameScene built in code, with the objects, links and
// public fields the scripts expect, blank placeholder art (named sprites, clips, materials) and the buttons' handlers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs after SceneManager has destroyed every live object, so it makes the whole
/// scene afresh, and it clears buttons so only the new scene's keys can be clicked.
/// </summary>
public static class Scenes {
    // The loaded scene's buttons: the object that shows each one, and the handler a click calls.
    public static Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    public static void Register() {
        // The keys are the names passed to SceneManager.LoadScene, such as MenuScene in the start.
        SceneManager.scenes["MenuScene"] = MenuScene;
        SceneManager.scenes["GameScene"] = GameScene;
    }

    // A button takes a click only while it is shown.
    public static bool Click(string name) {
        // The check uses the Image that Button added to the key's object: "back" sits under
        // OptionsCanvas, for example, and is refused while that canvas is disabled.
        if (!buttons.TryGetValue(name, out var button) || !Shown(button.button.GetComponent<Image>())) {
            return false;
        }
        button.click();
        return true;
    }

    // An image, text or canvas is shown while enabled, on an active object, with no disabled Canvas above it.
    public static bool Shown(Behaviour element) {
        // The walk starts at the element's own object, so a disabled Canvas also counts as hidden
        // itself.
        for (var t = element.transform; t != null; t = t.parent) {
            // With no Canvas the ?. gives null, and null == false is false, so only a Canvas that
            // exists and is disabled hides.
            if (t.GetComponent<Canvas>()?.enabled == false) {
                return false;
            }
        }
        return element.enabled && element.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// SetParent keeps world position, so localPosition is set afterwards to place the object
    /// relative to its parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = "Untagged") {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component, new() => Make(name, parent, position).AddComponent<T>();

    /// <summary>
    /// A key registered again replaces the earlier entry, and the returned Image lets callers hand
    /// the button's image to a script.
    /// </summary>
    static Image Button(string key, GameObject gameObject, Action click) {
        buttons[key] = (gameObject, click);
        return gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// Placeholder assets carry only a name, which show prints for sprites and AudioSource.Play
    /// prints for clips.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Material Material(string name) => new Material { name = name };
    static Vector3 At(float x, float y, float z) => new Vector3(x, y, z);

    static void MenuScene() {
        // Handlers left from the last scene point at destroyed objects.
        buttons.Clear();
        // Both canvases start enabled as roots, and the buttons are parented to them, so Shown
        // follows each canvas's enabled flag.
        var menu = Add<Canvas>("MenuCanvas");
        var options = Add<Canvas>("OptionsCanvas");

        var main = Add<MainMenuController>("MainMenu");
        main.themeSound = Clip("MenuTheme");
        main.loadingScreen = Add<Image>("LoadingScreen").gameObject;
        var menuOptions = main.gameObject.AddComponent<MenuOptionsController>();
        menuOptions.menuCanvas = menu;
        menuOptions.optionsCanvas = options;

        var optionButtons = Add<OptionsButtonController>("OptionButtons");
        optionButtons.menuCanvas = menu;
        optionButtons.optionsCanvas = options;
        optionButtons.enableSprite = Sprite("Enabled");
        optionButtons.disableSprite = Sprite("Disabled");
        optionButtons.frames = new[] { Sprite("StoryFrame1"), Sprite("StoryFrame2"), Sprite("StoryFrame3") };
        Add<Image>("Story");

        var highscore = Add<HighscoreTextController>("Highscore", menu.transform);
        // The Text sits under MenuCanvas, so show lists it only while that canvas is enabled.
        highscore.highscore = highscore.gameObject.AddComponent<Text>();
        var exit = Add<ExitButtonController>("Exit");

        Button("play", Make("PlayButton", menu.transform), main.PlayGame);
        Button("options", Make("OptionsButton", menu.transform), optionButtons.ShowOptions);
        Button("story", Make("StoryButton", menu.transform), optionButtons.ShowStory);
        Button("resethigh", Make("ResetHighscoreButton", menu.transform), highscore.ScoreToZero);
        Button("exit", Make("ExitButton", menu.transform), exit.ExitWithUI);
        Button("back", Make("BackButton", options.transform), optionButtons.GotoMenu);
        // The Image shown by the sound and vibrate buttons is also handed to the controller as
        // soundImage and vibrateImage.
        optionButtons.soundImage = Button("sound", Make("SoundButton", options.transform), optionButtons.ToggleSound);
        optionButtons.vibrateImage = Button("vibrate", Make("VibrateButton", options.transform), optionButtons.ToggleVibration);
    }

    static void GameScene() {
        buttons.Clear();
        var camera = Add<Camera>("Main Camera", null, At(9, 3, 0));
        // Add leaves the tag Untagged, so MainCamera is set here.
        camera.gameObject.tag = "MainCamera";
        Make("CameraPosition1", null, At(10, 3, 0));
        Make("CameraPosition2", null, At(16, 4, 0));

        var gsc = Add<GameSceneContorllerScript>("GameSceneController");
        gsc.mainCamera = camera;
        gsc.boostTrailParticle = Engine.Prefab(Make("BoostTrail"));
        gsc.themeSound = Clip("GameTheme");
        gsc.boostSound = Clip("BoostSound");

        // The player hovers at the origin; its mass lets a dead chicken fall while a missed ring pushes it up.
        var player = Make("Player", null, default, "Player").AddComponent<PlayerControllerScript>();
        // flapForce 25 as an impulse on mass 5 gives an upward speed of 25 / 5 = 5 per flap.
        player.gameObject.AddComponent<Rigidbody>().mass = 5;
        player.gameObject.AddComponent<Animator>();
        // A default 1×1×1 box on an object with a Rigidbody, so Physics tests it against every
        // enabled collider.
        player.gameObject.AddComponent<Collider>();
        player.featherParticle = Engine.Prefab(Make("Feather"));
        // The component goes onto the template after Prefab, so every feather copy carries it.
        player.featherParticle.AddComponent<FeatherParticleController>();
        player.powerUpSound = Clip("PowerUpSound");

        // HUD
        var start = Add<GameStartController>("TapText");
        // While this text is enabled, PlayerControllerScript.Update returns at once, so nothing
        // moves before the tap.
        start.tapText = start.gameObject.AddComponent<Text>();
        start.tapText.text = "TAP TO START";
        var corn = Add<CornTextController>("CornText");
        corn.cornText = corn.gameObject.AddComponent<Text>();
        corn.cornImage = Add<Image>("CornImage");
        corn.cornCollectSound = Clip("CornSound");
        var score = Add<ScoreTextController>("ScoreText");
        score.scoreText = score.gameObject.AddComponent<Text>();
        score.fireworksInstance = Engine.Prefab(Make("Fireworks"));
        score.fireworksSound = Clip("FireworksSound");
        score.cornTextInstance = corn;

        var boost = Add<BoostBarController>("BoostBar");
        Add<Image>("BoostBarFill", boost.transform);
        // The chained assignment hands the same BoostBar object to the bar controller and to the
        // scene controller, and the two bars below follow the same pattern.
        boost.boostBarImage = gsc.boostBar = boost.gameObject;
        var twoX = Add<TwoXBarController>("TwoXBar");
        Add<Image>("TwoXBarFill", twoX.transform);
        twoX.twoXBarImage = gsc.twoXBar = twoX.gameObject;
        var magnet = Add<MagnetBarController>("MagnetBar");
        Add<Image>("MagnetBarFill", magnet.transform);
        magnet.magnetImage = gsc.magnetBar = magnet.gameObject;
        var egg = Add<EggImageController>("EggImage");
        egg.eggImage = egg.gameObject.AddComponent<Image>();

        var pause = Add<PausePanelController>("PausePanel");
        // The resume, restart and menu buttons are children of this Canvas, so disabling it hides
        // and disarms all three.
        pause.gameObject.AddComponent<Canvas>();
        Button("resume", Make("ResumeButton", pause.transform), pause.DisablePausePanel);
        Button("restart", Make("RestartButton", pause.transform), pause.RestartGame);
        Button("menu", Make("MenuButton", pause.transform), pause.GoToMenu);

        var restart = Add<RestartButtonController>("RetryButton");
        // The button is the RetryButton object itself, with no canvas above it, so it takes clicks
        // while that object is active and its Image enabled.
        Button("retry", restart.gameObject, restart.RestartGame);
        restart.playerInstance = player.gameObject;
        restart.chartboostInterstitialAd = Add<AdController>("Ads");
        // The two final texts are parented here, so deactivating the panel hides both.
        restart.finalScore = Make("FinalScorePanel");
        var finalScore = Add<FinalScoreTextController>("FinalScoreText", restart.finalScore.transform);
        finalScore.gameObject.AddComponent<Text>();
        finalScore.scoreTextInstance = score;
        finalScore.countingSound = Clip("CountingSound");
        var finalCorn = Add<FinalCornTextController>("FinalCornText", restart.finalScore.transform);
        finalCorn.gameObject.AddComponent<Text>();
        finalCorn.restartButton = restart;
        finalCorn.cornTextInstance = corn;
        finalCorn.countingSound = Clip("CountingSound");

        var touch = Add<TouchControlsScript>("TouchControls");
        touch.gameStartController = start;
        // The jump and dash buttons call Flap and Dash directly, under the same guards as the
        // Space and LeftShift keys.
        touch.jumpButtonImage = Button("jump", Make("JumpButton", touch.transform), player.Flap);
        touch.dashButtonImage = Button("dash", Make("DashButton", touch.transform), player.Dash);

        // World: two tiles that take turns (rocks low, pickups out of the rings' reach), a level piece and water; all move toward +x.
        Add<LevelManagerScript>("LevelManager").tilePrefabs = new[] {
            Tile("TileA", ("PowerUp_Speed", At(-25, 1, -9)), ("Rock", At(-40, -3, 2)), ("PowerUp_Magnet", At(-45, 1, 9))),
            Tile("TileB", ("PowerUp_2x", At(-15, 4, 9)), ("PowerUp_1Up", At(-30, 4, -9)), ("Rock", At(-45, -3, -2)))
        };
        // Level sits at y -8, and its four parts sit at local x 0, -20, -40 and -60.
        var level = Add<LevelBehaviourScript>("Level", null, At(0, -8, 0));
        for (int i = 0; i < 4; i++) {
            Make("LevelPart" + (i + 1), level.transform, At(-20 * i, 0, 0));
        }
        // GetChild(3) is LevelPart4, at world (-60, -8, 0), so SpawnPoint_04 ends at (-80, -8, 0).
        Make("SpawnPoint_04", level.transform.GetChild(3), At(-20, 0, 0));
        var water = Add<Renderer>("Water", null, At(0, -5, 0));
        water.material = Material("Water");
        water.gameObject.AddComponent<WaterTextureConroller>();

        // Rings and corn
        var cornManager = Add<CornManagerScript>("CornManager");
        // All three sit at x -82: one at y 1 on the centre line, two at y 3 on z -4 and 4.
        cornManager.position = new[] { At(-82, 1, 0), At(-82, 3, -4), At(-82, 3, 4) };
        var stream = Make("CornStream");
        stream.AddComponent<CornStreamController>();
        for (int i = 0; i < 5; i++) {
            var cornPiece = Make("Corn", stream.transform, At(-2 * i, 0, 0));
            cornPiece.AddComponent<CornControllerScript>();
            cornPiece.AddComponent<Collider>();
        }
        cornManager.cornStreamPrefabs = new[] { Engine.Prefab(stream) };
        var rings = Add<RingSpawnScript>("RingSpawner");
        rings.cornManagerInstance = cornManager;
        rings.ringPrefabs = new[] { Ring("Ring"), Ring("GoldRing") };
    }

    // A tile: its first child holds "SpawnPoint" at the far end, where the next tile goes.
    static GameObject Tile(string name, params (string kind, Vector3 position)[] items) {
        // Ground sits at the tile's origin, so SpawnPoint lies 50 toward -x of the tile: at x -80
        // for this template at -30.
        var tile = Make(name, null, At(-30, 0, 0));
        tile.AddComponent<TileBehaviourScript>();
        Make("SpawnPoint", Make("Ground", tile.transform).transform, At(-50, 0, 0));
        foreach (var (kind, position) in items) {
            // Each item is tagged with its kind, the tag PlayerControllerScript.OnTriggerEnter
            // matches for power-ups, and a Rock at (-40, -3, 2) sits at world (-70, -3, 2).
            var item = Make(kind, tile.transform, position, kind);
            var collider = item.AddComponent<Collider>();
            // PlayerControllerScript leaves this tag alone, so the item gets its own controller.
            if (kind == "PowerUp_2x") {
                item.AddComponent<PowerUp2xController>();
            } else if (kind == "Rock") {
                // Rocks get a 2×2×2 box, and the other items keep the default 1×1×1.
                collider.size = At(2, 2, 2);
                var rock = item.AddComponent<RockControllerScript>();
                rock.rockAnimator = item.AddComponent<Animator>();
                // After 0.5 s of StoneBlastAnimation, 30 frames at 1/60 s, DestroyRock is sent to
                // the rock's scripts.
                rock.rockAnimator.events.Add(("StoneBlastAnimation", 0.5f, "DestroyRock"));
                rock.blastSmoke = Engine.Prefab(Make("BlastSmoke"));
                rock.stoneBlastSound = Clip("StoneBlastSound");
                rock.stoneHitSound = Clip("StoneHitSound");
            }
        }
        return Engine.Prefab(tile);
    }

    static GameObject Ring(string name) {
        var ring = Make(name);
        // Against the player's 1×1×1 box the half-sums are 1 on x and 2 on y and z, so a ring
        // catches the player within 2 of its centre vertically and sideways.
        ring.AddComponent<BoxCollider>().size = At(1, 3, 3);
        ring.AddComponent<Renderer>().material = Material(name + "Material");
        var controller = ring.AddComponent<RingControllerScript>();
        controller.ringMaterials = new[] { Material("RingPassedMaterial") };
        controller.smokeInstance = Engine.Prefab(Make("RingSmoke"));
        controller.deathSound = Clip("DeathSound");
        return Engine.Prefab(ring);
    }
}
