/*
 * When a Player-tagged collider enters the trigger, hides every object in Other, sets
 * GameManager.GameComplete so its Next may advance, stops the camera's SmoothFollow and shows
 * ScorePlus as the completion score.
 */
using UnityEngine;

public class MiddleCircle : MonoBehaviour
{
    public int ScorePlus;

    public GameObject[] Other;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            for (int i = 0; i < Other.Length; i++)
            {
                Other[i].SetActive(false);
            }

            
            GameManager.GMInstance.GameComplete = true;
            GameManager.GMInstance.Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
            GameManager.GMInstance.CompleteScore = ScorePlus;
            GameManager.GMInstance.CompleteText.text = GameManager.GMInstance.CompleteScore.ToString();
        }
    }
}
