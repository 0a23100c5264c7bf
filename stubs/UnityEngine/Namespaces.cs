// Stand-in for the rest of the engine that the scripts import: scene management, UI, video,
// event systems, and the Unity Ads service.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // A load completes on the next frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.ActiveScene };
        }

        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.PendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Image : Component
    {
    }
}

namespace UnityEngine.Video
{
    // Plays from the start, as with play on awake.
    public class VideoPlayer : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Pause()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.EventSystems
{
    // SwipeScript imports this namespace and uses nothing from it.
    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // No ad network here: a test-mode ad plays through at once and reports Finished; any other
    // reports Failed.
    public static class Advertisement
    {
        static string gameId;
        static bool testMode;

        public static bool isShowing => false;

        public static void Initialize(string id, bool test)
        {
            gameId = id;
            testMode = test;
        }

        public static bool IsReady(string placementId)
        {
            return gameId != null;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(testMode ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
