/*
 * Runs a gameplay scene. Awake publishes this instance as GMInstance so trigger scripts can reach
 * its camera and texts. Start calls StartUpSetUp, which applies the stored mute setting, shows the
 * environment and level object for the stored "Level" index and moves the player to that level's
 * start point. Next acts only once GameComplete is set: it advances the stored level and reloads
 * the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class GameManager : MonoBehaviour
{
    public static GameManager GMInstance;
    public int Score, HighScore, LevelNo, CompleteScore;
    public bool ScoreCount, GameOver, GameComplete;
    public GameObject Player;
    public GameObject[] PlayerPos;
    public GameObject[] Levels;
    public GameObject Cam;
    public GameObject GameCompleteMenu, GameOverMenu, ConffetiEffect, StadiumLevel, VillageLevel, CityLevel,PauseBtn,PauseMenu;
    public string[] GameCompleteTagLine;
    public Text FlipText,GameCompleteText,ScoreText,CompleteText;
    public AudioSource BG, UISound, JumpSound, LandSound;
    private void Awake()
    {
        GMInstance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Score = 0;
        // HighScore is read from the same "Score" key the main menu displays; it is 0 if that key
        // was never written.
        HighScore = PlayerPrefs.GetInt("Score");
    }
    void Start()
    {

        StartUpSetUp();
    }
    void Update()
    {
        if (ScoreCount)
        {
            // Adds one per rendered frame, so the value follows the frame count, not seconds.
            Score++;
            ScoreText.text = Score.ToString();
        }
    }



    public void Pause()
    {
        PauseBtn.SetActive(false);
        PauseMenu.SetActive(true);
        // A time scale of 0 freezes physics and scaled time until Resume, Restart or Home sets it
        // back to 1.
        Time.timeScale = 0f;
    }
    public void Resume()
    {
        PauseBtn.SetActive(true);
        PauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }
    public void Restart()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1f;
    }
    public void Home()
    {
        SceneManager.LoadSceneAsync(0);
        Time.timeScale = 1f;
    }

    public void Next()
    {
        if (GameComplete)
        {
            // With 20 Levels, stored level 19 wraps to 0 and UnlockLevel is set back to 1; any
            // lower stored level simply rises by one.
            if (PlayerPrefs.GetInt("Level") < GMInstance.Levels.Length - 1)
            {
                // The landing has already unlocked the next level.
                PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            }
            else
            {
                PlayerPrefs.SetInt("Level", 0);
                PlayerPrefs.SetInt("UnlockLevel", 1);
            }
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

            // Applies the new stored level to the current scene objects at once, ahead of the
            // asynchronous reload.
            StartUpSetUp();
        }

    }

    public void StartUpSetUp()
    {
        // A stored "true" means muted; MainMenuManager.SoundOn writes that value.
        if (PlayerPrefs.GetString("Sound") == "true")
        {
            BG.mute = true;
            UISound.mute = true;
        }
        else
        {
            BG.mute = false;
            UISound.mute = false;
        }
        //Levels
        LevelNo = PlayerPrefs.GetInt("Level");
       
        // Indices 0 to 9 use the stadium, 10 to 17 the village, and anything else, negatives
        // included, the city; for example, 12 selects the village.
        if (LevelNo >= 0 && LevelNo < 10)
        {
            //Stadium
            StadiumLevel.SetActive(true);
            VillageLevel.SetActive(false);
            CityLevel.SetActive(false);
        }
        else if (LevelNo >= 10 && LevelNo < 18)
        {
            //Village
            StadiumLevel.SetActive(false);
            VillageLevel.SetActive(true);
            CityLevel.SetActive(false);
        }
        else
        {
            //City
            CityLevel.SetActive(true);
            StadiumLevel.SetActive(false);
            VillageLevel.SetActive(false);
        }
        // Only Levels[LevelNo] stays active, so LevelNo must be below both Levels.Length and
        // PlayerPos.Length.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (i == LevelNo)
            {
                Levels[LevelNo].SetActive(true);
            }
            else
            {
                Levels[i].SetActive(false);
            }
        }
        //PlayerPos
        Player.transform.position = this.PlayerPos[LevelNo].transform.position;
    }

}
