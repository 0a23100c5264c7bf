/*
 * Plays a timed walkthrough of the squat, jump, tuck and landing controls, using text and hand
 * icons over a video on this object, then pauses the video and shows the completion panel. Update
 * polls the VideoPlayer until it reports playing, sets IsPlay and starts the Tutor coroutine.
 * IsPlay works as a one-time ticket, so only one coroutine runs the sequence. The two public
 * methods reload the current scene or load scene 0 and restore normal time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public GameObject Hand;
    public GameObject HandHold;
    public Text TagLine;
    public GameObject TutorialComplete;
    public Image Bg;
    public bool IsPlay;

    public bool isStart;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Until the video plays, a Tutor coroutine starts every frame and exits at once because
        // IsPlay is false; once playback is seen, isStart stops further starts.
        if (isStart == false)
        {
            if (gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().isPlaying == true)
            {
                isStart = true;
                Bg.gameObject.SetActive(false);
                IsPlay = true;

            }
            StartCoroutine(Tutor());
        }
    }
    IEnumerator Tutor()
    {
        if (IsPlay == true)
        {
            // Cleared first so that any other Tutor call this frame skips the sequence.
            IsPlay = false;

            Bg.gameObject.SetActive(false);
            TagLine.gameObject.SetActive(true);
            TagLine.text = "Touch and hold to squat";
            HandHold.SetActive(true);
            Hand.SetActive(false);
            // The waits add up to 11.5 seconds of scaled time: 3 + 1.7 + 1.6 + 0.5 + 1.2 + 1 +
            // 2.5.
            yield return new WaitForSeconds(3);
            TagLine.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.7f);
            TagLine.gameObject.SetActive(true);
            TagLine.text = "Release to jump";
            Hand.SetActive(true);
            HandHold.SetActive(false);
            yield return new WaitForSeconds(1.6f);
            TagLine.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            TagLine.gameObject.SetActive(true);
            TagLine.text = "Touch and hold to tuck";
            Hand.SetActive(false);
            HandHold.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            TagLine.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
            TagLine.gameObject.SetActive(true);
            TagLine.text = "Release to prepare for landing";
            Hand.SetActive(true);
            HandHold.SetActive(false);
            yield return new WaitForSeconds(2.5f);
            TagLine.gameObject.SetActive(false);
            Hand.SetActive(false);
            HandHold.SetActive(false);
            gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().Pause();
            TutorialComplete.SetActive(true);
            // Disabling the component stops Update from polling the video again.
            this.enabled = false;
        }
    }

    public void PLayAgain()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        // Sets timeScale back to 1 so the loaded scene does not start frozen if time was paused.
        Time.timeScale = 1;
    }
    public void Home()
    {
        SceneManager.LoadSceneAsync(0);
        Time.timeScale = 1;
    }
}
