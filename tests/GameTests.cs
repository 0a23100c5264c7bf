/*
 * Drives the game through text commands given to Host.Run, such as pressing a named button, hold,
 * release, click and waiting some seconds, and then checks the live manager singletons, the active
 * scene's build index and PlayerPrefs. Each test first calls Host.Start and then feeds commands in
 * order. The assertions show scene 0 as the menu, 1 as gameplay and 2 as the tutorial. Until polls
 * the game in short waits, and Complete plays a level through to its complete menu.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test a job, then the rules the jobs rest on, through example/'s scenes, frame loop and
// input. The engine's state is static, so they run one at a time, each from empty prefs.
public class GameTests
{
    // Crouch, jump, one flip, and an upright landing in the circle.
    static readonly string[] Landing = { "hold 60", "release", "hold 55", "release" };

    /// <summary>
    /// These getters read the singletons again on every access, so after a scene reload they return
    /// the new instance; the Restart check in the pause test relies on this by comparing against a
    /// saved reference.
    /// </summary>
    static GameManager Game => GameManager.GMInstance;
    static MainMenuManager Menu => MainMenuManager.MMInstance;
    /// <summary>
    /// The swipe controller is the component on the player's second child (index 1), not on the
    /// root.
    /// </summary>
    static SwipeScript Swipe => Game.Player.transform.GetChild(1).GetComponent<SwipeScript>();
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It clears testing
    /// mode, which would otherwise let LoadLevel open locked levels, and it restores time scale so
    /// that a test which ended while paused cannot freeze the waits of the next one.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.File = Path.GetTempFileName();
        Host.Testing = false;
        Time.timeScale = 1;
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Commands run strictly in sequence, so a "hold" is always followed by its "release"
            // in game time.
            Host.Run(command);
        }
    }

    // Frame by frame until done, for at most 20 s.
    static void Until(Func<bool> done)
    {
        // done is checked before each wait and again after the loop, so a timeout fails the test
        // instead of quietly returning.
        for (int i = 0; i < 1200 && !done(); i++)
        {
            Host.Run("wait 0.01");
        }
        Assert.True(done());
    }

    static void Complete(int level)
    {
        // The level must already be unlocked, or testing must be on, because LoadLevel refuses
        // locked levels. The score bonus lands about a second after the menu appears.
        Run("press LoadLevel " + level);
        Run(Landing);
        Until(() => Game.GameCompleteMenu.activeSelf);
    }

    static T Find<T>()
    {
        // Takes the first matching component in Engine.Objects order. If there is none, First
        // throws InvalidOperationException.
        return Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    static double Gap(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        // Euclidean distance. For example, a=(3,4,0) and b=(0,0,0) give 5. The camera test also
        // uses it as a vector's length by passing zero as b.
        return Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    [Fact]
    public void MenuOpensWithStoredScoreSoundAndFirstLevelOpen()
    {
        // A stored "Sound" of "true" means muted: the menu then mutes both sources and shows the
        // SoundOff button.
        PlayerPrefs.SetInt("Score", 1234);
        PlayerPrefs.SetString("Sound", "true");
        Host.Start();
        Assert.Equal("1234", Menu.ScoreText.text);
        Assert.True(Menu.Music.mute && Menu.UIsound.mute && Menu.SoundOffButton.activeSelf && !Menu.SoundOnButton.activeSelf);
        // Start writes UnlockLevel as 1 when prefs are empty, which leaves only level 0 open and
        // shows lock overlays on levels 1 and 2.
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel"));
        Assert.Equal(new[] { false, true, true }, Menu.LevelLock.Take(3).Select(l => l.activeSelf));
    }

    [Fact]
    public void SoundButtonsMuteTheMenuAndThenGameplay()
    {
        Host.Start();
        // Pressing SoundOn mutes the sound and saves "true". The muted state carries into the
        // gameplay scene's audio sources.
        Run("press SoundOn");
        Assert.True(Menu.Music.mute && Menu.UIsound.mute && Menu.SoundOffButton.activeSelf && !Menu.SoundOnButton.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("Sound"));
        Run("press LoadLevel 0");
        Assert.True(Game.BG.mute && Game.UISound.mute);
        Run("press Home", "press SoundOff");
        Assert.True(!Menu.Music.mute && !Menu.UIsound.mute && Menu.SoundOnButton.activeSelf);
        Assert.Equal("false", PlayerPrefs.GetString("Sound"));
    }

    [Fact]
    public void LevelSelectStepsThroughTheLevelsAndBack()
    {
        Host.Start();
        Run("press Play");
        SmoothFollow follow = Menu.Cam.GetComponent<SmoothFollow>();
        Assert.True(Menu.LevelSelectMenu.activeSelf && Menu.LevelSelectImage[0].activeSelf && !Menu.Player.activeSelf && !follow.enabled);
        Assert.False(Menu.Previous.interactable);
        Run("press Next");
        Assert.Equal(1, Menu.CurrentLevel);
        // The newly selected level's image stays hidden while the camera moves, and it appears,
        // with Previous enabled, only once the camera reaches LevelCamPos[1].
        Assert.False(Menu.LevelSelectImage[1].activeSelf);
        Run("wait 0.5", "wait 2");
        Assert.True(Menu.LevelSelectImage[1].activeSelf && Menu.Previous.interactable);
        Assert.True(Gap(Menu.LevelCamPos[1].transform.position, Menu.Cam.transform.position) < 0.01);
        Run("press previous");
        Assert.Equal(0, Menu.CurrentLevel);
        // Pressing Next LevelCount times from level 0 overshoots by one. The index stops at the
        // last level and Next is disabled.
        Run(Enumerable.Repeat("press Next", Host.LevelCount).ToArray());
        Assert.Equal(Host.LevelCount - 1, Menu.CurrentLevel);
        Assert.False(Menu.next.interactable);
        Run("press LevelSelectBack");
        Assert.True(Menu.MainMenu.activeSelf && !Menu.LevelSelectMenu.activeSelf && Menu.Player.activeSelf && follow.enabled);
    }

    [Fact]
    public void LoadLevelOpensUnlockedLevelsAndWithTestingAnyLevel()
    {
        Host.Start();
        MainMenuManager menu = Menu;
        // With UnlockLevel 1, level 3 is locked, so an error dialog opens and the scene stays 0.
        Run("press LoadLevel 3");
        Assert.True(menu.ErrorDialog.activeSelf);
        Assert.Equal(0, Scene);
        Run("press LoadLevel 0");
        Assert.True(menu.loadingMenu.activeSelf);
        Assert.Equal(1, Scene);
        // Testing mode applies from the next Start. The locked level then loads, and its index is
        // saved as "Level" and read back by GameManager.
        Host.Testing = true;
        Host.Start();
        Run("press LoadLevel 3");
        Assert.Equal(1, Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal(3, Game.LevelNo);
    }

    [Theory]
    [InlineData(5, 0)]
    [InlineData(12, 1)]
    [InlineData(19, 2)]
    public void LevelSetupShowsItsSettingItsLevelAndItsStart(int level, int setting)
    {
        PlayerPrefs.SetInt("UnlockLevel", Host.LevelCount);
        Host.Start();
        Run("press LoadLevel " + level);
        GameObject[] settings = { Game.StadiumLevel, Game.VillageLevel, Game.CityLevel };
        // Levels 5, 12 and 19 fall in the stadium, village and city settings respectively. Exactly
        // one setting, one level object and the matching start position are active.
        Assert.Equal(Enumerable.Range(0, 3).Select(i => i == setting), settings.Select(s => s.activeSelf));
        Assert.Equal(Enumerable.Range(0, Host.LevelCount).Select(i => i == level), Game.Levels.Select(l => l.activeSelf));
        Assert.Equal(Game.PlayerPos[level].transform.position, Game.Player.transform.position);
        Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
    }

    [Fact]
    public void HoldCrouchesAndReleaseJumpsAlongTheTilt()
    {
        Host.Start();
        Run("press LoadLevel 0", "click");
        // A click sets the tilt to -3 before any hold.
        Assert.Equal(-3f, Swipe.RotX);
        Run("hold 30");
        Transform root = Game.Player.transform;
        Assert.InRange(Swipe.RotX, -20f, -5f);
        // eulerAngles reports angles in 0 to 360, so a RotX of -12 reads as 348.
        Assert.Equal(360 + Swipe.RotX, root.eulerAngles.x, 3);
        Run("release", "wait 0.5");
        // The release launches the player upward and forward along +x. It plays the jump sound
        // once and adds airtime score that is already shown while in the air.
        Assert.True(root.position.y > 1 && root.position.x > 0);
        Assert.Equal(1, Game.JumpSound.Plays);
        Assert.True(Game.Score > 20);
        Assert.Equal(Game.Score.ToString(), Game.ScoreText.text);
    }

    [Fact]
    public void HoldPastTheTiltLimitKills()
    {
        Host.Start();
        // Holding far longer than a normal crouch tilts past the limit, which ends the run on the
        // ground and hides the swipe controller.
        Run("press LoadLevel 0", "hold 400");
        Assert.True(Game.GameOver && Game.GameOverMenu.activeSelf && !Swipe.gameObject.activeSelf);
    }

    [Fact]
    public void HoldInTheAirFlipsAndReleaseHandsOverToIk()
    {
        Host.Start();
        // A second hold while airborne is the tuck. One turn shows "Flip+100" and fires the text's
        // Flip animator trigger, and releasing it hands the pose to IK.
        Run("press LoadLevel 0", "hold 60", "release", "hold 40");
        Assert.True(Game.FlipText.gameObject.activeSelf);
        Assert.Equal("Flip+100", Game.FlipText.text);
        Assert.Contains("Flip", Game.FlipText.GetComponent<Animator>().Triggers);
        Run("release");
        Assert.True(Swipe.IkPass);
    }

    [Fact]
    public void EachFullTurnCountsOneFlip()
    {
        Host.Start();
        // Two holds in one flight add up past two full turns, so the text counts 200.
        Run("press LoadLevel 0", "hold 60", "release", "hold 45", "hold 60");
        Assert.Equal("Flip+200", Game.FlipText.text);
    }

    [Fact]
    public void UprightLandingInTheCircleCompletesTheLevel()
    {
        Host.Start();
        Complete(0);
        int airborne = Game.Score;
        // The tag line is one of GameCompleteTagLine's entries. Landing also stops the follow
        // camera and raises UnlockLevel from 1 to 2.
        Assert.Contains(Game.GameCompleteText.text, Game.GameCompleteTagLine);
        Assert.True(Game.ConffetiEffect.activeSelf);
        Assert.False(Game.Cam.GetComponent<SmoothFollow>().enabled);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockLevel"));
        Run("wait 1");
        // Within a second, 600 is added on top of the airborne score: 100, matching the script's
        // single flip, and 500 more. The total is saved as "Score" because it beats the
        // empty-prefs best.
        Assert.Equal(airborne + 100 + 500, Game.Score);
        Assert.Equal(Game.Score, PlayerPrefs.GetInt("Score"));
    }

    [Theory]
    [InlineData("hold 60", "hold 40", true)] // in the circle, tilted wrong
    [InlineData("hold 20", "wait 0.01", false)] // upright, on the ground outside the circle
    public void WrongLandingsLeaveARagdoll(string crouch, string inTheAir, bool inTheCircle)
    {
        Host.Start();
        Run("press LoadLevel 0", crouch, "release", inTheAir, "release");
        Until(() => Game.GameOver);
        // A tilted landing inside the circle still sets GameComplete, but it ends in game over
        // like a landing outside the circle.
        Assert.Equal(inTheCircle, Game.GameComplete);
        Assert.True(Game.GameOverMenu.activeSelf && !Swipe.gameObject.activeSelf && !Game.GameCompleteMenu.activeSelf);
        Assert.False(Game.Cam.GetComponent<SmoothFollow>().enabled);
        // Exactly one ragdoll child is spawned under the player, at the swipe controller's
        // position.
        Assert.Equal(Swipe.transform.position, Engine.Objects.Single(o => o.transform.parent == Game.Player.transform && o.name.StartsWith("Ragdoll")).transform.position);
    }

    [Fact]
    public void OnlyTheNewestLevelUnlocksTheNext()
    {
        // With UnlockLevel 3 the newest open level is 2, so completing level 0 leaves the unlock
        // count unchanged.
        PlayerPrefs.SetInt("UnlockLevel", 3);
        Host.Start();
        Complete(0);
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockLevel"));
    }

    [Fact]
    public void BestScoreSurvivesALowerRun()
    {
        PlayerPrefs.SetInt("Score", 5000);
        Host.Start();
        Complete(0);
        Run("wait 1");
        // This run scores below the stored best, so the saved 5000 stays.
        Assert.InRange(Game.Score, 1, 4999);
        Assert.Equal(5000, PlayerPrefs.GetInt("Score"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartAndHomeRestartIt()
    {
        Host.Start();
        // Pause freezes time by setting timeScale to 0. Resume, Restart and Home each set it back
        // to 1.
        Run("press LoadLevel 0", "press Pause");
        Assert.True(Game.PauseMenu.activeSelf && !Game.PauseBtn.activeSelf && Time.timeScale == 0);
        Run("press Resume");
        Assert.True(!Game.PauseMenu.activeSelf && Game.PauseBtn.activeSelf && Time.timeScale == 1);
        GameManager before = Game;
        Run("press Pause", "press Restart");
        Assert.True(Scene == 1 && Game != before && Time.timeScale == 1);
        Run("press Pause", "press Home");
        Assert.True(Scene == 0 && Time.timeScale == 1);
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndUnlocksNoMore()
    {
        Host.Start();
        Complete(0);
        // Next saves and shows the following level without touching UnlockLevel, which Complete
        // had already raised to 2.
        Run("press Next");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockLevel"));
        Assert.True(Game.Levels[1].activeSelf && !Game.GameCompleteMenu.activeSelf);
    }

    [Fact]
    public void NextAfterTheLastLevelWrapsAndRelocks()
    {
        PlayerPrefs.SetInt("UnlockLevel", Host.LevelCount);
        Host.Start();
        Complete(Host.LevelCount - 1);
        // From the last level, Next wraps "Level" to 0 and resets UnlockLevel to 1.
        Run("press Next");
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel"));
        Assert.True(Game.Levels[0].activeSelf);
    }

    [Fact]
    public void TutorialShowsItsTipsThenCompletes()
    {
        Host.Start();
        Run("press Play", "press Tutorial");
        Assert.Equal(2, Scene);
        Tutorial t = Find<Tutorial>();
        // The waits add up: the tips appear at about 1.5, 5.5, 7.4 and 10.2 seconds. Even-indexed
        // tips show the holding hand and odd-indexed ones the tapping hand.
        string[] waits = { "wait 1.5", "wait 4", "wait 1.9", "wait 2.8" };
        string[] tips = { "Touch and hold to squat", "Release to jump", "Touch and hold to tuck", "Release to prepare for landing" };
        for (int i = 0; i < tips.Length; i++)
        {
            Run(waits[i]);
            Assert.Equal(tips[i], t.TagLine.text);
            Assert.True(t.TagLine.gameObject.activeSelf && t.Hand.activeSelf == (i % 2 == 1) && t.HandHold.activeSelf == (i % 2 == 0));
        }
        Run("wait 2");
        // Two seconds after the last tip, the complete panel replaces the tag line and the video
        // stops. PLayAgain reloads scene 2 with the panel hidden.
        Assert.True(t.TutorialComplete.activeSelf && !t.TagLine.gameObject.activeSelf);
        Assert.False(t.GetComponent<VideoPlayer>().isPlaying);
        Run("press PLayAgain");
        Assert.Equal(2, Scene);
        Assert.False(Find<Tutorial>().TutorialComplete.activeSelf);
        Run("press Home");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void FinishedAdPaysFiveHundred()
    {
        Host.Start();
        // Starting from empty prefs, a finished ad leaves exactly 500 in "myMoney".
        Run("press LoadLevel 0", "press ShowAd");
        Assert.Equal(500, PlayerPrefs.GetInt("myMoney"));
    }

    [Fact]
    public void MenuPlayerCrouchesJumpsFlipsPosesResetsAndLoops()
    {
        Host.Start();
        MainMenuPlayer p = Find<MainMenuPlayer>();
        Transform root = p.transform.root;
        Vector3 start = root.position;
        // The menu character loops on its own: it crouches below -16, jumps above 1 and reaches
        // IkPass with Reset set. About 2.1 seconds later it is back at its start with IkPass
        // cleared, and 2 seconds after that Reset clears and it crouches again.
        Until(() => p.RotX < -16);
        Until(() => root.position.y > 1);
        Until(() => p.IkPass);
        Assert.True(p.Reset);
        Run("wait 2.1");
        Assert.Equal(start, root.position);
        Assert.False(p.IkPass);
        Run("wait 2");
        Assert.False(p.Reset);
        Until(() => p.RotX < -1);
    }

    [Fact]
    public void IkPassPosesTheCharacterInTheMenuAndInPlay()
    {
        Host.Start();
        MainMenuPlayer menuPlayer = Find<MainMenuPlayer>();
        Until(() => menuPlayer.IkPass);
        // One more frame lets the animator record the IK targets before the check.
        Run("wait 0.01");
        AssertPosed(menuPlayer.Char);
        Run("press LoadLevel 0", "hold 60", "release", "hold 10", "release");
        AssertPosed(Swipe.Char);
    }

    static void AssertPosed(GameObject character)
    {
        PlayerControllerScript pc = character.GetComponent<PlayerControllerScript>();
        Animator a = character.GetComponent<Animator>();
        // The animator's recorded IK values must equal the controller's target transforms. The
        // left lower arm takes its rotation from LeftHandPos.
        Assert.Equal(pc.LookAtpoint.position, a.Values["LookAt"]);
        Assert.Equal(pc.ChestPoint.localRotation, a.Values["Chest"]);
        Assert.Equal(pc.LeftHandPos.localRotation, a.Values["LeftLowerArm"]);
        Assert.Equal(pc.RightHandPos.position, a.Values["RightHandPosition"]);
        Assert.Equal(pc.LeftFootPos.rotation, a.Values["LeftFootRotation"]);
    }

    [Fact]
    public void FollowCameraStaysBehindAndAboveAndLooksAtThePlayer()
    {
        Host.Start();
        Run("press LoadLevel 0", "hold 60", "release", "wait 1");
        Transform cam = Game.Cam.transform, target = Game.Player.transform;
        // The camera keeps the player's x, sits 10 units behind in z and stays above.
        Assert.Equal(target.position.x, cam.position.x, 3);
        Assert.Equal(target.position.z - 10, cam.position.z, 3);
        Assert.True(cam.position.y > target.position.y);
        Vector3 to = target.position - cam.position;
        // Dividing to by its length gives the unit direction to the player, and the camera's
        // forward must match it to within 0.001.
        Assert.True(Gap(cam.rotation * Vector3.forward, to * (float)(1 / Gap(to, Vector3.zero))) < 0.001);
    }
}
