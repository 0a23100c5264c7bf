/*
 * Loops a demo jump for the menu character. Update first tilts the root back a little each frame
 * until RotX enters the -16 to -20 window. It then launches the root through
 * AddForce.AddForcePlayer and spins this object forward until two flips are counted. Next it
 * freezes the character in a landing pose with IkPass on, so PlayerControllerScript applies IK.
 * ResetPlayer then restores the start state, and Apply and R re-enable root motion and clear Reset
 * so the loop runs again.
 */
using UnityEngine;

public class MainMenuPlayer : MonoBehaviour
{
    public bool SetPos, Jump, Flip, FlipUp, Reset, ResetP;
    public GameObject Char;

    public bool IkPass;
    public float Force;
    Rigidbody rb;
    public float RotX, FlipRotX;
    public BoxCollider CharCollide;
    float flips;

    public bool FlipCount, FlipNotCount;
    public Vector3 StartPosParent;
    public GameObject StartPosThis;

    private void Awake()
    {
        // Captured in Awake, before Start rotates the root, and used by ResetPlayer to put the
        // root back.
        StartPosParent = gameObject.transform.root.position;
    }
    void Start()
    {
        
        rb = transform.root.GetComponent<Rigidbody>();
        Char.gameObject.GetComponent<Animator>().applyRootMotion = true;


        RotX = 0f;
        FlipRotX = 0f;
        transform.root.rotation = Quaternion.Euler(0, -90, 0);


        Jump = false;
        SetPos = false;
        Flip = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Reset stays true from the landing pose until R runs, about four seconds later, so the
        // whole sequence pauses in the meantime.
        if (!Reset)
        {
            if (!Jump&&!Flip)
            {
                Force = Force + 1;

                SetPos = true;
                Char.GetComponent<Animator>().SetBool("SetPos", SetPos);

                if (RotX < -16f && RotX > -20f)
                {
                    transform.root.rotation = Quaternion.Euler(-15.5f, -90, 0f);
                    Jump = true;
                    Flip = false;
                    FlipUp = false;
                }
                else
                {
                    // rotation.x is a quaternion component, not an angle, so the per-frame step
                    // starts near -0.2 and changes as the tilt grows.
                    RotX = RotX + -(transform.root.rotation.x + 0.2f);
                    transform.root.rotation = Quaternion.Euler(RotX, -90, 0f);
                }
            }
            if (Flip && !FlipUp)
            {
                Flip = true;
                IkPass = false;
                Char.GetComponent<Animator>().SetBool("Flip", Flip);

                Char.GetComponent<Animator>().SetBool("FlipPos", true);
                if (flips > 1)
                {
                    FlipUp = true;
                    Flip = false;
                     
                }
                else
                {
                    // Each frame adds roughly -4 degrees to the spin angle, offset by the
                    // quaternion x component.
                    FlipRotX = FlipRotX + -(transform.rotation.x + 4f);
                    transform.rotation = Quaternion.Euler(FlipRotX, -90, 0f);
                }
                

                // FlipNotCount latches once eulerAngles.x falls between 50 and 80 and is released
                // only above 90, so one pass through that window counts once; flips above 1 ends
                // the spin.
                if (!FlipNotCount)
                {
                    if (transform.eulerAngles.x > 50f)
                    {
                        if (transform.eulerAngles.x < 80f)
                        {
                            FlipCount = true;
                            FlipNotCount = true;
                        }
                    }
                }

                if (transform.eulerAngles.x > 90f)
                {
                    FlipNotCount = false;
                }
                if (FlipCount)
                {
                    FlipCount = false;
                    flips++;
                }
            }

            // Jump is handled after the flip block, so the Flip set here starts spinning on the
            // next frame.
            if (Jump)
            {
                Jump = false;
                SetPos = false;
                FlipUp = false;

                Char.GetComponent<Animator>().SetBool("Jump", true);
                Char.GetComponent<Animator>().applyRootMotion = false;
                rb.isKinematic = false;
                transform.root.GetComponent<AddForce>().AddForcePlayer();
                rb.mass = 8;
                CharCollide.enabled = true;
                Flip = true;
            }
            if (FlipUp)
            {
                IkPass = true;
                Reset = true;
                Flip = false;
                SetPos = false;
                rb.mass = 8;
                // Snaps this object to 90 degrees pitch and levels the first child, freezing
                // rotation for the landing pose; ResetPlayer runs two seconds later.
                gameObject.transform.eulerAngles = new Vector3(90, gameObject.transform.eulerAngles.y, gameObject.transform.eulerAngles.z);
                transform.GetChild(0).rotation = Quaternion.Euler(0, transform.GetChild(0).eulerAngles.y, 0);
                rb.constraints = RigidbodyConstraints.FreezeRotation;
                Invoke("ResetPlayer", 2f);
            }
        }
        
    }


    public void ResetPlayer()
    {
        if (Reset)
        {
            // Kinematic mode and zeroed velocities stop the body before it is moved back to
            // StartPosParent.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            Char.gameObject.GetComponent<Animator>().SetTrigger("Reset");
            Char.GetComponent<Animator>().SetBool("SetPos", false);
            Char.GetComponent<Animator>().SetBool("Flip", false);
            Char.GetComponent<Animator>().SetBool("FlipPos", false);
            Char.GetComponent<Animator>().SetBool("Jump", false);

            rb.constraints = RigidbodyConstraints.None;
            rb.mass = 5;
            CharCollide.enabled = false;
            flips = 0;
            RotX = 0f;
            FlipRotX = 0f;
            Force = 0f;
            FlipNotCount = false;

            
            Jump = false;
            SetPos = false;
            Flip = false;
            IkPass = false;
            FlipUp = false;

            transform.root.position = StartPosParent;
            transform.root.rotation = Quaternion.Euler(0, -90, 0);
            transform.GetChild(0).rotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Root motion returns after one second and Reset clears after two, so Update resumes
            // the run-up only after root motion is back.
            Invoke("Apply", 1f);
            Invoke("R", 2f);
        }
    }
    public void Apply()
    {
        Char.gameObject.GetComponent<Animator>().applyRootMotion = true;
    }
    public void R()
    {
        Reset = false;
    }
}
