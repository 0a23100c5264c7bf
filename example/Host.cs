// The start: does the host's part for the game's scripts (the scenes Unity would load, the touches,
// the physics contacts), reads typed commands, one a line, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    static readonly List<GameObject> Panels = new List<GameObject>();
    // The player's body and character in the scene that is loaded.
    static Transform Body, Char;

    // The menu's Testing field, as the scene's inspector sets it: "testing" on the command line.
    public static bool Testing;

    public static void Main(string[] args)
    {
        Testing = args.Contains("testing");
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
            {
                Run(line);
                Console.WriteLine(Screen());
            }
        }
    }

    // Registers the scenes by build index and opens the menu.
    public static void Start()
    {
        Engine.Scenes[0] = () => Load(Menu);
        Engine.Scenes[1] = () => Load(Gameplay);
        Engine.Scenes[2] = () => Load(TutorialScene);
        SceneManager.LoadSceneAsync(0);
        Step(null);
    }

    static void Load(Action build)
    {
        Panels.Clear();
        Body = null;
        build();
    }

    // press METHOD [N], hold N, release, click, wait S; frames of 1/60 s.
    public static void Run(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "press":
                Press(w[1], w.Length > 2 ? int.Parse(w[2]) : null);
                Step(null);
                break;
            case "hold":
                Step(TouchPhase.Began);
                for (int i = 1; i < int.Parse(w[1]); i++)
                {
                    Step(TouchPhase.Stationary);
                }
                break;
            case "release":
                Step(TouchPhase.Ended);
                break;
            case "click":
                Input.SetMouseDown(true);
                Step(null);
                Input.SetMouseDown(false);
                break;
            case "wait":
                for (int i = 0; i < float.Parse(w[1], CultureInfo.InvariantCulture) * 60; i++)
                {
                    Step(null);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    // A UI button: calls the public method on the scene's script that has it, as OnClick does.
    static void Press(string method, int? n)
    {
        foreach (MonoBehaviour b in Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (m != null)
            {
                Engine.Send(b, method, m.GetParameters().Select(p => (object)n ?? p.DefaultValue).ToArray());
                return;
            }
        }
        Console.WriteLine("no button calls " + method + " here");
    }

    static void Step(TouchPhase? touch)
    {
        Input.SetTouch(touch);
        Engine.Frame();
        // Unity's physics part: a falling body stops on the ground, at its start height.
        Rigidbody body = Body?.GetComponent<Rigidbody>();
        if (body && !body.isKinematic && body.velocity.y < 0 && Body.position.y <= 0)
        {
            body.isKinematic = true;
            body.velocity = Vector3.zero;
            Body.position = new Vector3(Body.position.x, 0, Body.position.z);
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Contact(body);
            }
        }
    }

    // The landing's trigger, when within the level's circle, and its ground collision.
    static void Contact(Rigidbody body)
    {
        Transform level = GameManager.GMInstance.Levels[GameManager.GMInstance.LevelNo].transform;
        Transform circle = level.GetChild(0);
        Vector3 d = Body.position - circle.position;
        if (circle.gameObject.activeInHierarchy && d.x * d.x + d.z * d.z <= CircleRadius * CircleRadius)
        {
            circle.GetComponent<MiddleCircle>().OnTriggerEnter(body.GetComponent<BoxCollider>());
        }
        level.GetChild(1).GetComponent<PlayerPos>().OnCollisionEnter(new Collision(body.gameObject));
    }

    public static string Screen()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        List<GameObject> live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
        string s = "scene " + scene + (Time.timeScale == 0 ? ", time stopped" : "")
            + "\nshows: " + string.Join(", ", Panels.Where(p => p.activeInHierarchy).Select(p => p.name))
            + "\ntexts: " + string.Join(", ", live.Select(o => o.GetComponent<Text>()).Where(t => t).Select(t => t.gameObject.name + " \"" + t.text + "\""))
            + "\nmuted: " + string.Join(", ", Engine.Objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a && a.mute).Select(a => a.gameObject.name));
        MainMenuManager m = MainMenuManager.MMInstance;
        if (scene == 0 && m.carBool)
        {
            s += "\nlevel " + m.CurrentLevel + (m.LevelLock[m.CurrentLevel].activeSelf ? " (locked)" : "")
                + ", preview " + Array.FindIndex(m.LevelSelectImage, i => i.activeSelf)
                + ", Previous " + (m.Previous.interactable ? "on" : "off") + ", Next " + (m.next.interactable ? "on" : "off");
        }
        if (Body && Body.gameObject.activeInHierarchy)
        {
            s += Char.gameObject.activeInHierarchy
                ? string.Format(CultureInfo.InvariantCulture, "\nplayer: height {0:0.00}, tilt {1:0.0}", Body.position.y, Char.eulerAngles.x)
                : "\nplayer: gone, a ragdoll in its place";
        }
        return s + "\nprefs: " + string.Join(", ", new[] { "Score", "Level", "UnlockLevel", "myMoney" }.Select(k => k + " " + PlayerPrefs.GetInt(k)))
            + ", Sound \"" + PlayerPrefs.GetString("Sound") + "\"";
    }
}
