/*
 * When a Player-tagged body collides, marks the SwipeScript on its second child as touching a
 * surface and stops the main camera's SmoothFollow.
 */
using UnityEngine;

public class PlayerPos : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.transform.GetChild(1).gameObject.GetComponent<SwipeScript>().TouchSurface = true;
            GameManager.GMInstance.Cam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = false;
        }
    }
}
