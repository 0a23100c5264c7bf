// The scenes Unity would load, built as the scripts' public fields and lookups need them:
// 0 the main menu, 1 gameplay, 2 the tutorial. Art is a blank placeholder (an empty GameObject).
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandardAssets.Utility;

public static partial class Host
{
    /// <summary>
    /// Every call to Many makes this many objects, so each level array, camera point list, preview
    /// list and lock list set below has 20 entries, index 0 to 19.
    /// </summary>
    public const int LevelCount = 20;
    // Where a good jump comes down, from the start point along x, and the circle's radius.
    public const float CircleDistance = 17f, CircleRadius = 5f;

    /// <summary>
    /// Builds scene 0. Host.Load has already cleared Panels and Body, and each Obj made here joins
    /// the fresh Engine.Objects list that Frame created for this load.
    /// </summary>
    static void Menu()
    {
        MainMenuManager m = Obj("MainMenuManager").AddComponent<MainMenuManager>();
        m.Testing = Testing;
        // Among the top panels, only MainMenu starts shown. SoundOnButton and SoundOffButton are
        // both set active, but they sit under MainMenu, so they count as shown only while MainMenu
        // is active.
        m.MainMenu = Panel("MainMenu", true);
        m.loadingMenu = Panel("LoadingMenu", false);
        m.LevelSelectMenu = Panel("LevelSelectMenu", false);
        m.ErrorDialog = Panel("ErrorDialog", false);
        m.SoundOnButton = Panel("SoundOnButton", true, m.MainMenu);
        m.SoundOffButton = Panel("SoundOffButton", true, m.MainMenu);
        m.ScoreText = Obj("BestScore", m.MainMenu).AddComponent<Text>();
        m.Music = Obj("Music").AddComponent<AudioSource>();
        m.UIsound = Obj("UISound").AddComponent<AudioSource>();
        m.next = Obj("NextButton", m.LevelSelectMenu).AddComponent<Button>();
        m.Previous = Obj("PreviousButton", m.LevelSelectMenu).AddComponent<Button>();
        // LevelsParent starts inactive, so the Level objects under it stay inactive in hierarchy,
        // even one that is set active, until the parent itself is made active.
        m.LevelsParent = Obj("LevelsParent", null, false);
        // Levels lie 10 apart along x at height 0, so Level3 is at (30, 0, 0). The camera points
        // line up with them at height 3, so LevelCamPos3 is at (30, 3, 0). Previews and locks use
        // spacing 0, so they go 20 apart along z instead.
        m.Levels = Many("Level", m.LevelsParent, 10, 0);
        m.LevelCamPos = Many("LevelCamPos", null, 10, 3);
        m.LevelSelectImage = Many("Preview", m.LevelSelectMenu, 0, 0);
        m.LevelLock = Many("Lock", m.LevelSelectMenu, 0, 0);
        m.MainLevel = Obj("MainLevel");
        m.FrontCam = Obj("FrontCam");
        m.FrontCam.transform.position = new Vector3(0, 3, -8);

        // The menu player: a root with a kinematic body, and MainMenuPlayer on its child.
        m.Player = Obj("MenuPlayer");
        m.Player.AddComponent<Rigidbody>().isKinematic = true;
        m.Player.AddComponent<AddForce>();
        MainMenuPlayer p = Obj("MenuPlayerBody", m.Player).AddComponent<MainMenuPlayer>();
        // Character makes this child's Character object and points Host.Body at the root
        // MenuPlayer, whose height the screen then reports.
        p.Char = Character(p.gameObject);
        p.CharCollide = p.Char.AddComponent<BoxCollider>();
        m.Cam = Camera(m.Player);
    }

    static void Gameplay()
    {
        GameManager g = Obj("GameManager").AddComponent<GameManager>();
        g.StadiumLevel = Obj("Stadium", null, false);
        g.VillageLevel = Obj("Village", null, false);
        g.CityLevel = Obj("City", null, false);
        // Start points and levels both use spacing 0, so they lie 20 apart along z, and
        // StartPoint5 and Level5 share the spot (0, 0, 100).
        g.PlayerPos = Many("StartPoint", null, 0, 0);
        g.Levels = Many("Level", null, 0, 0);
        foreach (GameObject level in g.Levels)
        {
            // Child 0 the landing circle, child 1 the ground around it.
            MiddleCircle circle = Obj("Circle", level).AddComponent<MiddleCircle>();
            // The circle is placed in world space after it is parented, CircleDistance ahead of
            // its level along x. For example, Level2 at (0, 0, 40) gives a circle at (17, 0, 40),
            // the point Host.Contact measures a landing against.
            circle.transform.position = level.transform.position + new Vector3(CircleDistance, 0, 0);
            circle.ScorePlus = 500;
            circle.Other = new GameObject[0];
            // Ground must be added after Circle, because Host.Contact finds the two by child
            // index.
            Obj("Ground", level).AddComponent<PlayerPos>();
        }
        g.PauseBtn = Panel("PauseButton", true);
        g.PauseMenu = Panel("PauseMenu", false);
        g.GameCompleteMenu = Panel("GameCompleteMenu", false);
        g.GameOverMenu = Panel("GameOverMenu", false);
        g.ConffetiEffect = Panel("Confetti", false);
        g.GameCompleteText = Obj("TagLine", g.GameCompleteMenu).AddComponent<Text>();
        // CircleScore is inactive and sits under an inactive menu, so it appears among the texts
        // only once both it and GameCompleteMenu are active.
        g.CompleteText = Obj("CircleScore", g.GameCompleteMenu, false).AddComponent<Text>();
        g.GameCompleteTagLine = new[] { "Perfect!", "Nailed it!", "Smooth landing!" };
        g.ScoreText = Obj("Score").AddComponent<Text>();
        g.ScoreText.gameObject.AddComponent<Animator>();
        g.FlipText = Obj("FlipText", null, false).AddComponent<Text>();
        g.FlipText.gameObject.AddComponent<Animator>();
        g.BG = Obj("BG").AddComponent<AudioSource>();
        g.UISound = Obj("UISound").AddComponent<AudioSource>();
        g.JumpSound = Obj("JumpSound").AddComponent<AudioSource>();
        g.LandSound = Obj("LandSound").AddComponent<AudioSource>();

        // The player: a root tagged Player, child 1 the SwipeScript object.
        g.Player = Obj("Player");
        g.Player.tag = "Player";
        g.Player.AddComponent<Rigidbody>().isKinematic = true;
        g.Player.AddComponent<AddForce>();
        g.Player.AddComponent<BoxCollider>();
        Obj("Shadow", g.Player);
        SwipeScript s = Obj("Swipe", g.Player).AddComponent<SwipeScript>();
        s.Ragdoll = Obj("Ragdoll");
        s.T = Obj("DebugText", null, false).AddComponent<Text>();
        // The Character goes under Swipe, two levels below Player. Host.Body becomes the Player
        // root, whose fall Host.Step watches.
        s.Char = Character(s.gameObject);
        s.CharCollide = s.Char.AddComponent<BoxCollider>();
        g.Cam = Camera(g.Player);
        Obj("UnityAd").AddComponent<UnityAd>();
    }

    /// <summary>
    /// Builds scene 2. No Character is made here, so Host.Body stays null and Host.Step runs no
    /// landing check in the tutorial.
    /// </summary>
    static void TutorialScene()
    {
        GameObject video = Obj("TutorialVideo");
        video.AddComponent<VideoPlayer>();
        Tutorial t = video.AddComponent<Tutorial>();
        t.Bg = Panel("Background", true).AddComponent<Image>();
        t.TagLine = Obj("Tip", null, false).AddComponent<Text>();
        t.Hand = Panel("Hand", false);
        t.HandHold = Panel("HandHold", false);
        t.TutorialComplete = Panel("TutorialComplete", false);
    }

    // The character, child 0 of player: its Animator, and PlayerControllerScript with its IK points.
    static GameObject Character(GameObject player)
    {
        GameObject c = Obj("Character", player);
        c.AddComponent<Animator>();
        PlayerControllerScript pc = c.AddComponent<PlayerControllerScript>();
        pc.Player = player;
        // Point i sits at local (i, 1, 0), tilted 10·i degrees about x. For example, IKPoint3 is
        // at (3, 1, 0) with a 30° tilt, and no two points share a pose.
        Transform[] points = Enumerable.Range(0, 9).Select(i => Obj("IKPoint" + i, c).transform).ToArray();
        for (int i = 0; i < points.Length; i++)
        {
            points[i].localPosition = new Vector3(i, 1, 0);
            points[i].localRotation = Quaternion.Euler(10 * i, 0, 0);
        }
        pc.LookAtpoint = points[0];
        pc.ChestPoint = points[1];
        pc.SpinePoint = points[2];
        pc.LeftHandRotation = points[3];
        pc.RightHandRotation = points[4];
        pc.LeftHandPos = points[5];
        pc.RightHandPos = points[6];
        pc.LeftFootPos = points[7];
        pc.RightFootPos = points[8];
        // Both statics are overwritten on each call; each scene builds at most one Character, and
        // Host.Step and Host.Screen read these values.
        Char = c.transform;
        Body = player.transform.root;
        return c;
    }

    static GameObject Camera(GameObject target)
    {
        GameObject cam = Obj("Camera");
        cam.transform.position = new Vector3(0, 5, -10);
        SmoothFollow follow = cam.AddComponent<SmoothFollow>();
        follow.target = target.transform;
        // The height damping that the scene's inspector sets.
        typeof(SmoothFollow).GetField("heightDamping", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(follow, 2f);
        return cam;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // SetParent keeps the world pose, so a new object at the origin stays at the origin;
        // callers set world positions afterwards.
        o.transform.SetParent(parent?.transform);
        // An object made active under an inactive parent is still inactive in hierarchy, so Frame
        // sends it no messages.
        o.SetActive(active);
        return o;
    }

    // A panel or dialog, listed on the screen while it is active.
    static GameObject Panel(string name, bool active, GameObject parent = null)
    {
        GameObject o = Obj(name, parent, active);
        Panels.Add(o);
        return o;
    }

    // One object a level, spaced along x, or along z where spacing is 0, all inactive.
    static GameObject[] Many(string name, GameObject parent, float spacing, float height)
    {
        return Enumerable.Range(0, LevelCount).Select(i =>
        {
            GameObject o = Obj(name + i, parent, false);
            // Object i goes to (spacing·i, height, 0), or to (0, height, 20·i) when spacing is not
            // above 0. For example, Lock7 lands at (0, 0, 140).
            o.transform.position = spacing > 0 ? new Vector3(spacing * i, height, 0) : new Vector3(0, height, 20 * i);
            return o;
        }).ToArray();
    }
}
