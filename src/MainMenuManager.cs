/*
 * Drives the main menu and level selection. Start restores the mute state, the unlocked-level
 * count and the lock icons from PlayerPrefs. Play switches to the level-select view, where Update
 * eases the camera toward the preview anchor of CurrentLevel; Next and previous step that index,
 * and NextOn shows its image. LoadLevel writes the chosen index to "Level" and loads build index
 * 1, where GameManager reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager MMInstance;
    [Header("AllMenu")]
    public GameObject MainMenu;
    [Header("AllMenu")]
    public GameObject loadingMenu, LevelSelectMenu;
    public GameObject SoundOnButton, SoundOffButton,ErrorDialog;

    [Header("Sound")]
    public AudioSource Music, UIsound;
    public bool NextButton, PreviousButton;

    /// <summary>
    /// Index shared by Levels, LevelCamPos and LevelSelectImage; Next and previous keep it between
    /// 0 and Levels.Length - 1.
    /// </summary>
    public int CurrentLevel;

    public GameObject LevelsParent;
    public GameObject[] Levels,LevelCamPos;
    public GameObject Cam;
    /// <summary>
    /// carBool is true while the level-select view is open and chooses the camera target in Update;
    /// Testing lets LoadLevel open locked levels.
    /// </summary>
    public bool carBool,Testing;
    public GameObject FrontCam;
    public GameObject[] LevelSelectImage;
    public GameObject Player;
    public GameObject MainLevel;
    public Button next,Previous;
    public int Score;
    public Text ScoreText;
    public int UnlockedLevel;
    public GameObject[] LevelLock;
    private void Awake()
    {
        MMInstance = this;
    }
    void Start()
    {
        Score = PlayerPrefs.GetInt("Score");
        ScoreText.text = Score.ToString();
        if (PlayerPrefs.GetString("Sound") == "true")
        {
            Music.mute = true;
            UIsound.mute = true;
            SoundOnButton.SetActive(false);
            SoundOffButton.SetActive(true);
        }
        else
        {
            Music.mute = false;
            UIsound.mute = false;
            SoundOnButton.SetActive(true);
            SoundOffButton.SetActive(false);
        }

        // Seeds UnlockLevel with 1 on first launch so the first level starts unlocked.
        if (PlayerPrefs.HasKey("UnlockLevel"))
        {
            UnlockedLevel = PlayerPrefs.GetInt("UnlockLevel");
        }
        else
        {
            UnlockedLevel = 1;
            PlayerPrefs.SetInt("UnlockLevel", UnlockedLevel);
        }
        UnlockedLevel = PlayerPrefs.GetInt("UnlockLevel");
        // All locks are shown first, then the first UnlockedLevel are hidden: UnlockLevel 3
        // unlocks LevelLock[0] to LevelLock[2]. UnlockedLevel must not exceed LevelLock.Length.
        for (int i = 0; i < LevelLock.Length; i++)
        {
            LevelLock[i].SetActive(true);
        }
        for (int i = 0; i < UnlockedLevel; i++)
        {
            LevelLock[i].SetActive(false);
        }
    }


    void Update()
    {
        // Each frame the camera covers a deltaTime * 5 share of the remaining gap, about 8% at 60
        // fps, so it eases in rather than snapping.
        if (carBool)
        {
            // Both branches ease toward the same LevelCamPos entry; they differ only in the bound
            // they check on CurrentLevel.
            if (NextButton)
            {
                if (CurrentLevel >= 0)
                {
                    Cam.transform.position = Vector3.Lerp(Cam.transform.position, LevelCamPos[CurrentLevel].transform.position, Time.deltaTime * 5);
                    Cam.transform.rotation = Quaternion.Lerp(Cam.transform.rotation, LevelCamPos[CurrentLevel].transform.rotation, Time.deltaTime * 5);
                }
            }
            else
            {
                if (CurrentLevel < Levels.Length)
                {
                    Cam.transform.position = Vector3.Lerp(Cam.transform.position, LevelCamPos[CurrentLevel].transform.position, Time.deltaTime * 5);
                    Cam.transform.rotation = Quaternion.Lerp(Cam.transform.rotation, LevelCamPos[CurrentLevel].transform.rotation, Time.deltaTime * 5);
                }
            }

        }
        else
        {
            // Outside level select, the position follows FrontCam while the rotation still eases
            // toward the current level's anchor.
            Cam.transform.position = Vector3.Lerp(Cam.transform.position, FrontCam.transform.position, Time.deltaTime * 5);
            Cam.transform.rotation = Quaternion.Lerp(Cam.transform.rotation, LevelCamPos[CurrentLevel].transform.rotation, Time.deltaTime * 5);
        }
        // Greys out whichever button would step past either end of the level list.
        if (CurrentLevel == 0)
        {
            Previous.interactable=false;
            next.interactable = true;
        }
        else if (CurrentLevel == Levels.Length-1)
        {
            Previous.interactable = true;
            next.interactable = false;
        }
        else
        {
            Previous.interactable = true;
            next.interactable = true;
        }
    }
    public void Play()
    {
        MainMenu.SetActive(false);
        LevelSelectMenu.SetActive(true);
        LevelsParent.SetActive(true);

        MainLevel.SetActive(false);
        Player.SetActive(false);
        // SmoothFollow is turned off so it does not fight the easing done in Update;
        // LevelSelectBack turns it back on.
        Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
        CurrentLevel = 0;
        for (int i = 0; i < LevelSelectImage.Length; i++)
        {
            if (i == CurrentLevel)
            {
                LevelSelectImage[CurrentLevel].SetActive(true);
            }
            else
            {
                LevelSelectImage[i].SetActive(false);
            }
        }
        carBool = true;
    }
    public void SoundOn()
    {
        SoundOnButton.SetActive(false);
        SoundOffButton.SetActive(true);
        Music.mute = true;
        UIsound.mute = true;
        // Storing "true" here means muted; GameManager.StartUpSetUp reads the same key during
        // play.
        PlayerPrefs.SetString("Sound", "true");
    }
    public void SoundOff()
    {
        SoundOnButton.SetActive(true);
        SoundOffButton.SetActive(false);
        Music.mute = false;
        UIsound.mute = false;
        PlayerPrefs.SetString("Sound", "false");
    }
   

    public void LevelSelectBack()
    {
        LevelSelectMenu.SetActive(false);
        MainMenu.SetActive(true);
        LevelsParent.SetActive(false);
        carBool = false;

        MainLevel.SetActive(true);
        Player.SetActive(true);
        Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
    }
    public void Next()
    {
        NextButton = true;
        if (NextButton && CurrentLevel < Levels.Length - 1)
        {
            CurrentLevel++;
            LevelSelectImage[CurrentLevel - 1].SetActive(false);
            // The old image hides at once and NextOn shows the new one half a second later; NextOn
            // reads CurrentLevel when it runs, so rapid presses show the last chosen level.
            Invoke("NextOn", 0.5f);
        }
    }
    public void NextOn()
    {
        for (int i = 0; i < LevelSelectImage.Length; i++)
        {
            if (i == CurrentLevel)
            {
                LevelSelectImage[CurrentLevel].SetActive(true);
            }
            else
            {
                LevelSelectImage[i].SetActive(false);
            }
        }
    }
    public void previous()
    {
        PreviousButton = true;
        if (PreviousButton && CurrentLevel > 0)
        {
            CurrentLevel--;
            LevelSelectImage[CurrentLevel + 1].SetActive(false);
            Invoke("NextOn", 0.5f);
        }
    }
    public void Tutorial()
    {
        LevelSelectMenu.SetActive(false);
        loadingMenu.SetActive(true);
        Application.LoadLevelAsync(2);
    }

    public void LoadLevel(int id)
    {
        // An active lock icon marks a locked level; without Testing, this branch only opens
        // ErrorDialog.
        if (LevelLock[id].activeSelf)
        {
            if (!Testing)
            {
                ErrorDialog.SetActive(true);
            }
            else
            {
                loadingMenu.SetActive(true);
                LevelSelectMenu.SetActive(false);
                // Testing loads the locked id itself.
                PlayerPrefs.SetInt("Level", id);
                Application.LoadLevelAsync(1);
            }
        }
        else
        {
            // Clears the "Tutorial" flag and stores the chosen index, which
            // GameManager.StartUpSetUp reads after build index 1 loads.
            PlayerPrefs.SetInt("Tutorial", 0);
            LevelSelectMenu.SetActive(false);
            loadingMenu.SetActive(true);
            PlayerPrefs.SetInt("Level", id);
            Application.LoadLevelAsync(1);
        }
    }
}
