/*
 * Initializes the Unity Ads SDK on Awake and shows an ad on request, adding 500 to the stored
 * money when the viewer watches it to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
public class UnityAd : MonoBehaviour
{
    [SerializeField]
    string gameID = "YOUR_GAME_ID"; // set game id which given in the unity adv site.

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void Awake()
    {
        // The second argument turns on test mode.
        Advertisement.Initialize(gameID,true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowAd(string zone= "")
    {
        // An empty zone is passed on as null.
        if(string.Equals(zone,string.Empty)){
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // If no ad is ready, nothing is shown and the callback never runs.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone,options);
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");           
                // GetInt returns 0 for a missing key, so the first reward stores 500.
                PlayerPrefs.SetInt("myMoney", PlayerPrefs.GetInt("myMoney") + 500);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

    /// <summary>
    /// Pauses game time during an ad: saves the current scale, sets it to 0, waits a frame, polls
    /// each frame until isShowing is false, then restores the saved scale. yield return null waits
    /// by frames, so it keeps running at time scale 0.
    /// </summary>
    IEnumerator WaitForAd()
    {
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }
}
