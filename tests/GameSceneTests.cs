/*
 * Plays GameScene through the Game helpers and checks its rules by what the objects show
 * afterwards: hovering, flapping and tilt steering, the moving and climbing world, rings and corn,
 * rocks and dashing, the four power-ups, pause, game over with its highscore and ad, and the HUD.
 * Most tests let Fly steer toward a ring, pickup or rock, then assert on the player, the scene
 * controller's speeds and timers, the score or PlayerPrefs. Timings are counted in frames.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : Game {
    /// <summary>
    /// The base constructor has already opened this test's PlayerPrefs file, so the setting lands
    /// in it.
    /// </summary>
    public GameSceneTests() {
        PlayerPrefs.SetInt("SoundEnabled", 1); // as the menu's first start leaves it
    }

    /// <summary>
    /// First throws when no collider carries the tag, so a scene without that pickup fails here.
    /// </summary>
    static GameObject Pickup(string tag) => FindAll<Collider>().First(c => c.tag == tag).gameObject;
    static RockControllerScript FirstRock => FindAll<RockControllerScript>().First();
    static RingControllerScript FirstRing => Find<RingControllerScript>();
    /// <summary>
    /// The game counts as over once the restart button's image is shown.
    /// </summary>
    static bool Over => Find<RestartButtonController>().GetComponent<Image>().enabled;

    [Fact]
    public void PlayerHoversThenFlapsFallsSteersAndDashes() {
        Load("GameScene");
        var player = Player;
        var gsc = Find<GameSceneContorllerScript>();
        // Pressed during the opening hover, this flap changes nothing: 170 frames later the bird
        // is still at height 0 to three decimals and no feather exists.
        Press(KeyCode.Space);
        Frames(170);
        Assert.Equal(0, player.transform.position.y, 3);
        Assert.Empty(FindAll<FeatherParticleController>());

        // By 20 frames later the hover has ended and the bird has sunk below 0, so a flap now
        // lifts it and spawns exactly one feather.
        Frames(20);
        Assert.True(player.transform.position.y < 0);
        Press(KeyCode.Space);
        Assert.True(player.rb.velocity.y > 0);
        var feather = Assert.Single(FindAll<FeatherParticleController>());
        Input.held.Add(KeyCode.RightArrow);
        Frames(10);
        // Held keys stay down until cleared, so ten frames of RightArrow carry the bird past z 1.
        Input.held.Clear();
        Assert.True(player.transform.position.z > 1);
        Press(KeyCode.LeftShift);
        Assert.True(player.isDashing);
        Assert.Equal(GlobalVars.dashSpeed, gsc.mainSpeed);

        // Three flaps 50 frames apart keep the bird up for 150 frames, long enough for the dash to
        // end, the speed to fall back and the feather to be destroyed.
        for (int i = 0; i < 3; i++) {
            Press(KeyCode.Space);
            Frames(50);
        }
        Assert.False(player.isDashing);
        Assert.Equal(GlobalVars.playerSpeed, gsc.mainSpeed);
        Assert.True(feather == null);
    }

    [Fact]
    public void TiltSteersOnAndroid() {
        Application.platform = RuntimePlatform.Android;
        Load("GameScene");
        // 185 frames gets past the opening hover; a tilt of -0.5 on x then steers toward -z within
        // 10 frames.
        Frames(185);
        Input.acceleration = new Vector3(-0.5f, 0, 0);
        Frames(10);
        Assert.True(Player.transform.position.z < -0.5f);
    }

    [Fact]
    public void WorldMovesClimbsSpeedsUpAndDropsWhatIsBehindThePlayer() {
        Load("GameScene");
        var tiles = FindAll<TileBehaviourScript>();
        Assert.Equal(4, tiles.Length);
        var level = Find<LevelBehaviourScript>();
        var water = Find<WaterTextureConroller>().GetComponent<Renderer>().material;
        Frames(120);
        float tileX = tiles[0].transform.position.x, levelX = level.transform.position.x;
        // One frame adds exactly playerSpeed to the x of both the tile and the level object, and
        // the water texture scrolls with them.
        Frames(1);
        Assert.Equal(tileX + GlobalVars.playerSpeed, tiles[0].transform.position.x, 3);
        Assert.Equal(levelX + GlobalVars.playerSpeed, level.transform.position.x, 3);
        Assert.NotEqual(0, water.mainTextureOffset.x);

        // Flying until the first tile is destroyed drops it; a frame later there are four tiles
        // again, the level object is gone and the speed has risen by speedIncreaseAmount once.
        Fly(() => tiles[0] == null);
        Frames(1);
        Assert.Equal(4, FindAll<TileBehaviourScript>().Length);
        Assert.True(level == null);
        Assert.Equal(GlobalVars.playerSpeed + GlobalVars.speedIncreaseAmount, Find<GameSceneContorllerScript>().mainSpeed, 3);

        float tileY = tiles[1].transform.position.y;
        // Setting distanceTravelled to 120 is enough for the next frame to lift the tiles.
        Player.distanceTravelled = 120;
        Frames(1);
        Assert.True(tiles[1].transform.position.y > tileY);

        // Only one frame, so the new scene's manager exists and its prefab list can be cut to a
        // single kind before the scene's next frame.
        SceneManager.LoadScene("GameScene"); // One Kind Of Tile
        Frames(1);
        var manager = Find<LevelManagerScript>();
        manager.tilePrefabs = new[] { manager.tilePrefabs[0] };
        // The frame runs on a worker task with a five-second limit, so a frame that never returns
        // fails the test instead of stalling the run.
        Assert.True(Task.Run(() => Frames(1)).Wait(5000), "the tiles hang");
        Assert.Equal(4, FindAll<TileBehaviourScript>().Length);
    }

    [Fact]
    public void RingComesEveryFiveSecondsAndPassingItScores() {
        Load("GameScene");
        float start = Time.time;
        Fly(() => FirstRing != null);
        // Precision 1 rounds both values to one decimal, so 4.98 or 5.03 seconds pass as 5.
        Assert.Equal(5, Time.time - start, 1);
        var ring = Assert.Single(FindAll<RingControllerScript>());
        // With the ring as target Fly steers through it; passing scores 1 and swaps the ring's
        // material, and the score text follows a frame later.
        Fly(() => ring.isCollected, () => ring);
        Assert.Equal(1, Score.playerScore);
        Assert.Equal("RingPassedMaterial", ring.GetComponent<Renderer>().material.name);
        Frames(1);
        Assert.Equal("1", Score.scoreText.text);
        Assert.False(Player.isDead);
    }

    [Fact]
    public void MissingARingKillsThePlayer() {
        Load("GameScene");
        Fly(() => FirstRing != null);
        var ring = FirstRing;
        // A child 4 units along z toward the middle gives a goal beside the ring: for a ring at
        // world z 2 it sits near z -2, so the bird misses.
        var side = new GameObject("Beside the ring").transform;
        side.SetParent(ring.transform);
        side.localPosition = new Vector3(0, 0, ring.transform.position.z > 0 ? -4 : 4);
        Fly(() => Player.isDead, () => side);
        Assert.Equal("DeathSound", ring.GetComponent<AudioSource>().clip.name);
        Assert.Equal("Falling", Player._animator.state);
        Fly(() => Over);
    }

    [Fact]
    public void CornStreamFollowsEachRingAndEachCornTakenCounts() {
        Load("GameScene");
        Fly(() => FirstRing != null);
        float ringTime = Time.time;
        Fly(() => Find<CornStreamController>() != null);
        // The corn stream appears 2.5 seconds after its ring, to one decimal.
        Assert.Equal(2.5, Time.time - ringTime, 1);
        // Sounds are reported as console lines, so output is captured across both flights.
        var output = Output(() => {
            Fly(() => Score.playerScore == 1);
            Fly(() => Find<CornTextController>().numberOfCorns > 0, () => Find<CornControllerScript>());
        });
        Assert.Contains("audio: CornSound", output);
        Frames(1);
        Assert.Equal("x1", Find<CornTextController>().cornText.text);
    }

    [Fact]
    public void RockHitKillsThePlayerAndStopsTheWorld() {
        Load("GameScene");
        var rock = FirstRock;
        Fly(() => Player.isDead, () => rock);
        // A hit without dashing marks the bird hit, plays StoneHit and stops the world; the rock
        // is still there 60 frames later.
        Assert.True(Player.isHit);
        Assert.Equal("StoneHit", Player._animator.state);
        Assert.Equal(0, Find<GameSceneContorllerScript>().mainSpeed);
        Frames(60);
        Assert.True(rock != null);
    }

    [Fact]
    public void DashingThroughARockBlastsItAway() {
        Load("GameScene");
        var rock = FirstRock;
        // dashAt 8 presses LeftShift once the rock is less than 8 units ahead, so the bird reaches
        // it dashing; the rock is destroyed, the bird lives and BlastSmoke appears.
        Fly(() => rock == null, () => rock, 8);
        Assert.False(Player.isDead);
        Assert.NotNull(GameObject.Find("BlastSmoke"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 1, true)]
    [InlineData(RuntimePlatform.Android, 0, false)]
    [InlineData(RuntimePlatform.WindowsPlayer, 1, false)]
    public void RockHitVibratesOnlyOnAndroidWithVibrationOn(RuntimePlatform platform, int vibrateEnabled, bool vibrates) {
        // Platform and setting are set before Load so the scene reads them; only the Android row
        // with VibrateEnabled 1 prints a vibrate line.
        Application.platform = platform;
        PlayerPrefs.SetInt("VibrateEnabled", vibrateEnabled);
        Load("GameScene");
        var rock = FirstRock;
        var output = Output(() => Fly(() => Player.isDead, () => rock));
        Assert.Equal(vibrates, output.Contains("vibrate"));
    }

    [Fact]
    public void SpeedBoostRacesForFiveSecondsScoresRingsOnceThenBounces() {
        Load("GameScene");
        var gsc = Find<GameSceneContorllerScript>();
        var pickup = Pickup("PowerUp_Speed");
        Fly(() => Player.collectedPowerUp_Speed, () => pickup.transform);
        Frames(1);
        Assert.Equal(GlobalVars.playerSpeedAfterPower, gsc.mainSpeed);
        Assert.True(gsc.boostBar.activeSelf);
        Assert.Equal("Boost", Player._animator.state);

        // At 60 frames a second 295 frames is just under five seconds: the boost still holds and
        // one ring has scored; ten frames later it has ended, the speed is back and the bird
        // bounces upward.
        Frames(5 * 60 - 5);
        Assert.True(Player.collectedPowerUp_Speed);
        Assert.Equal(1, Score.playerScore);
        Frames(10);
        Assert.False(Player.collectedPowerUp_Speed);
        Assert.Equal(GlobalVars.playerSpeed, gsc.mainSpeed);
        Assert.True(Player.rb.velocity.y > 0);
        // Two frames after the boost every ring is gone and a RingSmoke object exists.
        Frames(2);
        Assert.Empty(FindAll<RingControllerScript>());
        Assert.NotNull(GameObject.Find("RingSmoke"));
    }

    [Fact]
    public void TwoXDoublesRingScoresForFifteenSeconds() {
        Load("GameScene");
        var pickup = Pickup("PowerUp_2x");
        Fly(() => Player.collectedPowerUp_2x, () => pickup.transform);
        // The multiplier doubles on the pickup's frame while its bar shows a frame later; the next
        // ring then scores 2 instead of 1.
        Assert.Equal(2, Score.multiplyFactor);
        Frames(1);
        Assert.True(Find<GameSceneContorllerScript>().twoXBar.activeSelf);
        Fly(() => Score.playerScore > 0);
        Assert.Equal(2, Score.playerScore);
        Fly(() => Score.multiplyFactor == 1);
        // When the factor drops back to 1 the timer stands between 15 and 15.1, so the doubling
        // lasts fifteen seconds to within a few frames.
        Assert.InRange(Find<GameSceneContorllerScript>().twiceScoreTimer, 15, 15.1f);
    }

    [Fact]
    public void MagnetPullsCornWithinTwelveOnly() {
        Load("GameScene");
        var pickup = Pickup("PowerUp_Magnet");
        Fly(() => Player.collectedPowerUp_Magnet, () => pickup.transform);
        Frames(1);
        Assert.True(Find<GameSceneContorllerScript>().magnetBar.activeSelf);
        Fly(() => Find<CornControllerScript>() != null);
        // The first corn to appear is still far off: across a frame only its x changes with the
        // world, so the magnet leaves its y and z alone.
        var far = Find<CornControllerScript>().transform.position;
        Frames(1);
        var moved = Find<CornControllerScript>().transform.position;
        Assert.Equal(far.y, moved.y);
        Assert.Equal(far.z, moved.z);

        // Fly aims only at rings here, yet five corns are taken and the magnet is still active
        // afterwards.
        Fly(() => Find<CornTextController>().numberOfCorns == 5);
        Assert.True(Player.collectedPowerUp_Magnet);
    }

    [Fact]
    public void OneUpEggForgivesOneFallAndNotTwo() {
        Load("GameScene");
        var pickup = Pickup("PowerUp_1Up");
        Fly(() => Player.collectedPowerUp_1Up, () => pickup.transform);
        var egg = Find<EggImageController>().eggImage;
        Frames(1);
        Assert.True(egg.enabled);

        // No keys are pressed, so the bird falls: 150 frames on the egg is used up but the bird
        // lives, and 240 more frames end the game with the player destroyed.
        Frames(150);
        Assert.NotNull(Player);
        Assert.False(egg.enabled);
        Assert.False(Over);
        Frames(240);
        Assert.Null(Player);
        Assert.True(Over);
    }

    [Fact]
    public void PauseFreezesTheGameOnlyAfterTheStartAndLeadsBackOrOut() {
        Load("GameScene");
        var pause = Find<PausePanelController>().GetComponent<Canvas>();
        // Escape during the opening hover does nothing; 125 frames later it pauses with time scale
        // and world speed at 0, and resume brings back both.
        Frames(60);
        Press(KeyCode.Escape);
        Assert.False(pause.enabled);
        Frames(125);
        Press(KeyCode.Escape);
        Assert.True(pause.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Find<GameSceneContorllerScript>().mainSpeed);
        Click("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GlobalVars.playerSpeed, Find<GameSceneContorllerScript>().mainSpeed);

        var player = Player;
        Press(KeyCode.Escape);
        // Click runs one frame and the reload happens at its end, so the old player is already
        // destroyed here.
        Click("restart");
        Assert.True(player == null);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Frames(185);
        Press(KeyCode.Escape);
        Click("menu");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Click("play");
        Frames(60);
        Assert.True(Player.distanceTravelled > 0.9f);
    }

    [Fact]
    public void GameOverCountsTheFinalScoreSavesTheHighscoreShowsAnAdAndRestarts() {
        Load("GameScene");
        Fly(() => Score.playerScore == 1);
        Fly(() => Find<CornTextController>().numberOfCorns >= 4, () => Find<CornControllerScript>());
        var output = Output(() => {
            // No keys are pressed, so the bird falls; frames are stepped singly to stop on the
            // first one showing the game-over UI, within 600.
            for (int i = 0; i < 600 && !Over; i++) {
                Frames(1);
            }
        });
        Assert.True(Over);
        Assert.Contains("interstitial ad shown", output);
        int corns = Find<CornTextController>().numberOfCorns;
        // Final score adds one point per four corns, rounded down: 1 ring and 5 corns give 1 + 5 /
        // 4 = 2, saved as the float highscore.
        int final = Score.playerScore + corns / 4;
        Assert.Equal(final, PlayerPrefs.GetFloat("Highscore"));
        Frames(1);
        var finalCorns = GameObject.Find("FinalCornText").GetComponent<Text>();
        // The corn total counts down one per frame and stops at 0, by which time the score text
        // shows the final score.
        Assert.Equal("Corns : " + (corns - 1), finalCorns.text);
        Frames(corns);
        Assert.Equal("Score : " + final, GameObject.Find("FinalScoreText").GetComponent<Text>().text);
        Assert.Equal("Corns : 0", finalCorns.text);

        Click("retry");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Player);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void FireworksOnlyWhenAnEarlierHighscoreIsBeaten(float highscore, bool fireworks) {
        // A stored 0 does not count as an earlier highscore: reaching 2 points brings fireworks
        // and their sound only after a stored 1.
        PlayerPrefs.SetFloat("Highscore", highscore);
        Load("GameScene");
        var output = Output(() => {
            Fly(() => Score.playerScore == 2);
            float time = Time.time;
            Fly(() => Time.time > time + 1.2f);
        });
        Assert.Equal(fireworks, GameObject.Find("Fireworks") != null);
        Assert.Equal(fireworks, output.Contains("audio: FireworksSound"));
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    [InlineData(RuntimePlatform.Android)]
    public void HudShowsScoreAndCornsAndTouchButtonsOnAndroid(RuntimePlatform platform) {
        Application.platform = platform;
        Load("GameScene");
        Assert.True(Score.scoreText.enabled);
        Assert.Equal("0", Score.scoreText.text);
        Assert.True(Find<CornTextController>().cornText.enabled);
        Assert.Equal("x0", Find<CornTextController>().cornText.text);
        bool android = platform == RuntimePlatform.Android;
        // Score and corn text show on both platforms from the start; the jump button image shows
        // only on Android.
        Assert.Equal(android, Find<TouchControlsScript>().jumpButtonImage.enabled);
        Frames(185);
        // Scenes.Click runs no frame here: on Android the dash click sets isDashing at once, while
        // elsewhere the click returns false and && skips the dash check.
        Assert.Equal(android, Scenes.Click("jump"));
        Assert.Equal(android, Scenes.Click("dash") && Player.isDashing);
    }
}
