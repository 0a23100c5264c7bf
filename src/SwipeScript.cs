/*
 * Drives a touch-controlled jump. Holding a touch tilts the parent body step by step into a squat.
 * Releasing launches it under physics. Holding again in the air spins this transform to score
 * flips. A landing check then chooses between the completion screen and a ragdoll death. Update
 * reads the touch phases of the first touch, with a mouse-press fallback, and moves between states
 * through the SetPos, Jump and Flip flags, which it mirrors into the character Animator's bools.
 * It shares state with GameManager.GMInstance for sounds, score, UI and the GameComplete and
 * GameOver flags, and with PlayerPrefs for unlocking levels and storing the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class SwipeScript : MonoBehaviour
{
    /// <summary>
    /// Incremented by one on each touch begin and on each mouse press during the squat phase.
    /// </summary>
    public float Force;
    public GameObject Ragdoll;
    public BoxCollider CharCollide;
    
    
    /// <summary>
    /// Rigidbody of the parent object, fetched in Start; the parent is what tilts during the squat
    /// and what is launched on release.
    /// </summary>
    private Rigidbody rb;
    /// <summary>
    /// RotX is the accumulated squat tilt in degrees applied to the parent; FlipRotX is the
    /// accumulated flip angle applied to this transform; a new touch resets both to 0.
    /// </summary>
    public float RotX, FlipRotX;

    public bool SetPos,Jump, Flip;
    public GameObject Char;
    public float offset;
    /// <summary>
    /// Static, so every instance shares it and it can be read without a reference; Start sets it
    /// true and the jump release sets it false.
    /// </summary>
    public static bool inline = true;
    public bool IkPass;

    public Text T;
    /// <summary>
    /// i counts landings for the debug text.
    /// </summary>
    private int i, j;

    /// <summary>
    /// While false, touch input is processed; once true, the landing checks below decide the
    /// outcome.
    /// </summary>
    public bool TouchSurface;
    float flips;

    /// <summary>
    /// FlipCount is a one-frame signal that a flip just completed; FlipNotCount latches after
    /// counting, so one pass through the 50 to 80 degree window counts once.
    /// </summary>
    public bool FlipCount;
    public bool FlipNotCount;

    float deltaRotation;
    float CurrentRotation;
    float WindupRotation;
    
    private void Start()
    {
        // Reset here because a static field keeps its value across scene reloads and could still
        // hold false from the previous run.
        inline = true;
        // Records the starting height.
        offset = transform.position.y;
        rb = transform.parent.GetComponent<Rigidbody>();

        // Root motion stays on while the character is grounded so the squat animation moves it;
        // the jump release turns it off and hands movement to the Rigidbody.
        Char.gameObject.GetComponent<Animator>().applyRootMotion = true;

        j = 0;
        Jump = false;
        SetPos = false;
        Flip = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Touch handling runs only before touchdown; with no touches or with TouchSurface true,
        // the mouse fallback below is tried instead.
        if (Input.touchCount>0 && TouchSurface==false)
        {

           

                if (Input.touchCount > 0)
                {
                    // A new touch before the jump begins the squat: both accumulators are cleared
                    // and the parent is snapped upright, facing -90 degrees around y.
                    if (Input.GetTouch(0).phase == TouchPhase.Began && Jump == false)
                    {
                        Force++;
                        RotX = 0;
                        FlipRotX = 0;
                        transform.parent.rotation = Quaternion.Euler(0, -90, 0);
                        SetPos = true;
                        Char.GetComponent<Animator>().SetBool("SetPos", SetPos);
                    }
                }
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Stationary)
                    {
                        // Holding before the jump deepens the squat; holding after the jump, or
                        // once Flip is set, spins the character instead.
                        if (Jump == false && Flip == false)
                        {
                            SetPos = true;
                            Char.GetComponent<Animator>().SetBool("SetPos", SetPos);
                            // A tilt strictly between -55 and -60 degrees counts as falling over:
                            // the parent is clamped to -54 and Death runs.
                            if (RotX < -55 && RotX > -60)
                            {
                                {

                                    transform.parent.rotation = Quaternion.Euler(-54, -90, 0);
                                    Death();
                                }





                            }
                            else
                            {
                                {
                                    // Each held frame subtracts 0.5 plus the x component of the
                                    // parent's rotation quaternion; upright that component is 0,
                                    // so the first frame gives RotX = 0 - (0 + 0.5) = -0.5.
                                    RotX = RotX + -((transform.parent.rotation.x) + .5f);
                                    transform.parent.rotation = Quaternion.Euler(RotX, -90, 0);
                                }


                            }

                        }
                        else
                        {
                            // Flip stays true for the rest of the hold, so later frames keep
                            // taking this branch.
                            Flip = true;

                        // IkPass is false while spinning; releasing sets it back to true.
                        IkPass = false;
                        Char.GetComponent<Animator>().SetBool("Flip", Flip);
                        Char.GetComponent<Animator>().SetBool("FlipPos", true);
                        // Spins much faster than the squat: 7.4 degrees per frame plus the
                        // quaternion x component of this transform.
                        FlipRotX = FlipRotX + -((transform.rotation.x) + (7.4f));
                            transform.rotation = Quaternion.Euler(FlipRotX, -90, 0);

                            // A flip counts when the x Euler angle first enters the open range 50
                            // to 80; the latch then blocks further counting until the angle goes
                            // above 90.
                            if (FlipNotCount == false)
                            {
                                if (transform.eulerAngles.x > 50)
                                {
                                    if (transform.eulerAngles.x < 80)
                                    {

                                        FlipCount = true;
                                        FlipNotCount = true;




                                    }
                                }
                            }

                            if (transform.eulerAngles.x > 90)
                            {
                                FlipNotCount = false;
                            }

                            // Shows the running flip bonus at 100 per flip, so after the second
                            // flip the text reads Flip+200.
                            if (FlipCount)
                            {

                                FlipCount = false;
                                flips++;
                                GameManager.GMInstance.FlipText.gameObject.SetActive(true);
                                GameManager.GMInstance.FlipText.text = "Flip+" + (flips * 100).ToString();
                                GameManager.GMInstance.FlipText.GetComponent<Animator>().SetTrigger("Flip");
                            }

                        }

                    }


                }
                if (Input.touchCount > 0)
                {
                    // Release switches scoring on, then either launches the jump or, if already
                    // airborne or flipping, ends the tuck.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {

                        GameManager.GMInstance.ScoreCount = true;

                        // Launch: physics takes over from root motion, the parent's AddForce
                        // component applies the push, and the character collider is enabled for
                        // landing contact.
                        if (Jump == false && Flip == false )
                        {
                            GameManager.GMInstance.JumpSound.Play();
                            Jump = true;
                            SetPos = false;
                            Char.GetComponent<Animator>().SetBool("Jump", Jump);
                            Char.GetComponent<Animator>().applyRootMotion = false;
                            rb.isKinematic = false;

                            transform.parent.GetComponent<AddForce>().AddForcePlayer();

                            T.text = RotX.ToString();
                            SwipeScript.inline = false;
                            rb.mass = 8;
                            CharCollide.enabled = true;

                        }
                        else
                        {

                            // Ending a tuck leaves Jump true, so the next touch in the air starts
                            // another spin rather than a new squat.
                            Flip = false;
                            SetPos = false;
                            IkPass = true;
                            rb.mass = 8;


                        }


                    }
                }

        }


        else if (Input.GetMouseButtonDown(0))
        {
            // The mouse fallback acts only on the frame a button goes down, so each click is one
            // step: 3 plus the quaternion x component in the squat, or 0.2 plus it while spinning.
            if (Jump == false && Flip == false)
            {
                SetPos = true;
                Char.GetComponent<Animator>().SetBool("SetPos", SetPos);
                if (RotX < -55 && RotX > -60)
                {
                    {




                        transform.parent.rotation = Quaternion.Euler(-54, -90, 0);
                        // Unlike the touch path, the mouse path also disables the parent's
                        // BoxCollider before Death.
                        transform.parent.GetComponent<BoxCollider>().enabled = false;
                        Death();


                    }





                }
                else
                {
                    {
                        RotX = RotX + -((transform.parent.rotation.x) + 3);
                        transform.parent.rotation = Quaternion.Euler(RotX, -90, 0);
                    }


                }
                Force++;


            }
            else

            {
                // A click after the jump clears Jump and sets Flip, so further clicks keep
                // spinning.
                Jump = false;
                Flip = true;
                Char.GetComponent<Animator>().SetBool("FlipPos", true);
                Char.GetComponent<Animator>().SetBool("Flip", Flip);

                FlipRotX = FlipRotX + -((transform.rotation.x) + (.2f));

                transform.rotation = Quaternion.Euler(FlipRotX, -90, 0);

            }

        }

        // Debug text shows the first child's x Euler angle every frame.
        T.text = transform.GetChild(0).eulerAngles.x.ToString();
        // After touchdown, a landing can succeed only when GameComplete is set; otherwise Death
        // runs.
        if (TouchSurface)
        {

            if (GameManager.GMInstance.GameComplete==true)
            {

                GameManager.GMInstance.LandSound.Play();
                GameManager.GMInstance.ScoreCount = false;
                // A good landing needs the first child's x Euler angle within 335 to 355
                // inclusive, which is 5 to 25 degrees in the negative direction in Unity's 0 to
                // 360 range.
                if (transform.GetChild(0).eulerAngles.x >= 335 && transform.GetChild(0).eulerAngles.x <= 355)
                {
                    // Snaps the pose, freezes all rotation and makes the body kinematic, so it
                    // stays still under the menu.
                    transform.eulerAngles = new Vector3(90, transform.eulerAngles.y, transform.eulerAngles.z);
                    transform.GetChild(0).rotation = Quaternion.Euler(0, transform.GetChild(0).eulerAngles.y, 0);
                    rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
                    rb.isKinematic = true;

                    GameManager.GMInstance.GameCompleteMenu.SetActive(true);
                    int unlockLevel = PlayerPrefs.GetInt("UnlockLevel");

                    // Unlocks the next level only when the played level is the highest unlocked
                    // one: Level 3 with UnlockLevel 4 becomes 5, while replaying Level 1 leaves it
                    // at 4.
                    if (PlayerPrefs.GetInt("Level") + 1 == unlockLevel)
                    {
                        unlockLevel = unlockLevel + 1;
                        PlayerPrefs.SetInt("UnlockLevel", unlockLevel);
                    }


                    // The integer overload of Random.Range excludes the upper bound, so the index
                    // always falls inside the array.
                    int tagLine = Random.Range(0, GameManager.GMInstance.GameCompleteTagLine.Length);
                    GameManager.GMInstance.GameCompleteText.text = GameManager.GMInstance.GameCompleteTagLine[tagLine];
                    GameManager.GMInstance.ConffetiEffect.SetActive(true);
                   

                    GameManager.GMInstance.FlipText.GetComponent<Animator>().SetTrigger("AddScore");
                    T.text = "KKKK " + i++;
                    // Add runs 0.8 seconds later to bank the flip and completion score after the
                    // score animation is triggered.
                    Invoke("Add", .8f);

                    
                
                }
                else { Death(); }

                
                // Disabling the component stops Update, so the landing logic runs only once.
                this.enabled = false;

            }

            else
            {
                Death();
            }



        }

       
        else
        {

            // If GameComplete is set while TouchSurface is still false, the same landing check
            // runs; if neither is true, nothing happens this frame.
            if (GameManager.GMInstance.GameComplete == true)
            {
                GameManager.GMInstance.ScoreCount = false;
                GameManager.GMInstance.LandSound.Play();

            if (transform.GetChild(0).eulerAngles.x >= 335 && transform.GetChild(0).eulerAngles.x <= 355)
            {
                transform.eulerAngles = new Vector3(90, transform.eulerAngles.y, transform.eulerAngles.z);
                transform.GetChild(0).rotation = Quaternion.Euler(0, transform.GetChild(0).eulerAngles.y, 0);
                rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
                rb.isKinematic = true;

                GameManager.GMInstance.GameCompleteMenu.SetActive(true);
                int unlockLevel = PlayerPrefs.GetInt("UnlockLevel");

                if (PlayerPrefs.GetInt("Level") + 1 == unlockLevel)
                {
                    unlockLevel = unlockLevel + 1;
                    PlayerPrefs.SetInt("UnlockLevel", unlockLevel);
                }



                int tagLine = Random.Range(0, GameManager.GMInstance.GameCompleteTagLine.Length);

                    GameManager.GMInstance.FlipText.GetComponent<Animator>().SetTrigger("AddScore");
                    T.text = "KKKK " + i++;
                    GameManager.GMInstance.GameCompleteText.text = GameManager.GMInstance.GameCompleteTagLine[tagLine];
                GameManager.GMInstance.ConffetiEffect.SetActive(true);
                    Invoke("Add", .8f);
               

            } else { Death(); }

                this.enabled = false;

            

        }
        }
        
        



                
               
    }

    /// <summary>
    /// Banks the flip bonus and then CompleteScore into GameManager's Score, refreshing the text
    /// and animation after each addition; for example, 3 flips and a CompleteScore of 500 add 300
    /// and then 500.
    /// </summary>
    public void Add()
    {
        GameManager.GMInstance.FlipText.gameObject.SetActive(false);
        GameManager.GMInstance.Score = GameManager.GMInstance.Score + (int)(flips * 100);
        GameManager.GMInstance.ScoreText.text = GameManager.GMInstance.Score.ToString();
        GameManager.GMInstance.ScoreText.GetComponent<Animator>().SetTrigger("Score");
        GameManager.GMInstance.CompleteText.gameObject.SetActive(true);
        GameManager.GMInstance.Score = GameManager.GMInstance.Score + GameManager.GMInstance.CompleteScore;
        GameManager.GMInstance.ScoreText.text = GameManager.GMInstance.Score.ToString();
        GameManager.GMInstance.ScoreText.GetComponent<Animator>().SetTrigger("Score");
        // Stores the larger of Score and HighScore under the Score key; on a tie it stores
        // HighScore, which is the same value.
        if (GameManager.GMInstance.Score > GameManager.GMInstance.HighScore)
        {
            PlayerPrefs.SetInt("Score", GameManager.GMInstance.Score);
        }
        else { PlayerPrefs.SetInt("Score", GameManager.GMInstance.HighScore); }

    }

    /// <summary>
    /// Ends the run: stops scoring, makes the body kinematic, spawns the ragdoll at this position
    /// with the first child's rotation under the same parent, shows the game-over menu and
    /// deactivates this GameObject, which also stops Update.
    /// </summary>
    public void Death()
    {
        GameManager.GMInstance.ScoreCount = false;
        GameManager.GMInstance.LandSound.Play();
        rb.isKinematic = true;
            GameObject ragdoll = Instantiate(Ragdoll, transform.position, transform.GetChild(0).rotation);
            ragdoll.transform.SetParent(transform.parent);
        GameManager.GMInstance.GameOver = true;
        GameManager.GMInstance.GameOverMenu.SetActive(true);
        gameObject.SetActive(false);
    }
}
