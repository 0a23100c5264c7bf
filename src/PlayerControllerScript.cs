/*
 * Overrides the humanoid pose during the Animator's IK pass. OnAnimatorIK uses the active scene to
 * pick the IkPass flag, taking it from MainMenuPlayer in build index 0 and from SwipeScript
 * otherwise. While that flag is set, it aims the head and copies chest, spine, hand and forearm
 * rotations from target transforms. It also pins both hands and both feet to their targets with
 * full weight.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PlayerControllerScript : MonoBehaviour
{
    Rigidbody rbody;

    [HideInInspector]
    public Animator anim;
    public Transform LookAtpoint, SpinePoint, ChestPoint, LeftHandPos, RightHandPos, LeftFootPos, RightFootPos,LeftKnee,RightKnee,LeftHandRotation,RightHandRotation;
  public  Quaternion LeftHandrot,RightHandrot;
    public GameObject Player;

    #region Static Values
    void Start()
    {


        anim = GetComponent<Animator>();
        rbody = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Unity calls this only for Animator layers with IK Pass enabled; Player must carry the
    /// component matching the scene, or GetComponent returns null.
    /// </summary>
    private void OnAnimatorIK()

    {

        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (Player.GetComponent<MainMenuPlayer>().IkPass)
            {
                

                anim.SetLookAtPosition(LookAtpoint.position);
                anim.SetLookAtWeight(1.0f);

                anim.SetBoneLocalRotation(HumanBodyBones.Chest, ChestPoint.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.Spine, SpinePoint.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.LeftHand, LeftHandRotation.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.RightHand, RightHandRotation.localRotation);

                // LeftHandPos and RightHandPos serve twice: their local rotation drives the lower
                // arms, and their world position is the hand IK goal in LeftHandHold and
                // RightHandHold.
                anim.SetBoneLocalRotation(HumanBodyBones.LeftLowerArm, LeftHandPos.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.RightLowerArm, RightHandPos.localRotation);
                LeftHandHold();
                RightHandHold();
                LeftFootHold();
                RightFootHold();

            }
        }
        else
        {
            // Same overrides as the menu branch, gated by the gameplay script's flag.
            if (Player.GetComponent<SwipeScript>().IkPass)
            {
                anim.SetLookAtPosition(LookAtpoint.position);
                anim.SetLookAtWeight(1.0f);

                anim.SetBoneLocalRotation(HumanBodyBones.Chest, ChestPoint.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.Spine, SpinePoint.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.LeftHand, LeftHandRotation.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.RightHand, RightHandRotation.localRotation);

                anim.SetBoneLocalRotation(HumanBodyBones.LeftLowerArm, LeftHandPos.localRotation);
                anim.SetBoneLocalRotation(HumanBodyBones.RightLowerArm, RightHandPos.localRotation);
                LeftHandHold();
                RightHandHold();
                LeftFootHold();
                RightFootHold();

            }

        }

    }
    #endregion


    #region Functions
    /// <summary>
    /// Hands get position goals only, so their final rotation comes from SetBoneLocalRotation on
    /// the hand bones and from the animation.
    /// </summary>
    public void LeftHandHold()
    {
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);
        anim.SetIKPosition(AvatarIKGoal.LeftHand, LeftHandPos.position);
    }
    public void RightHandHold()
    {

        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
        anim.SetIKPosition(AvatarIKGoal.RightHand, RightHandPos.position);

    }
    /// <summary>
    /// Feet get both position and rotation goals at weight 1, so the foot targets fully control
    /// their placement and angle.
    /// </summary>
    public void LeftFootHold()
    {
        anim.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1.0f);
        anim.SetIKPosition(AvatarIKGoal.LeftFoot, LeftFootPos.position);

        anim.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1f);
        anim.SetIKRotation(AvatarIKGoal.LeftFoot, LeftFootPos.rotation);






    }
    public void RightFootHold()
    {
        anim.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1.0f);
        anim.SetIKPosition(AvatarIKGoal.RightFoot, RightFootPos.position);


        anim.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1f);
        anim.SetIKRotation(AvatarIKGoal.RightFoot, RightFootPos.rotation);





    }

    #endregion
}
