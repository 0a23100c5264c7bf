/*
 * Kicks the attached Rigidbody with an impulse of 15 along the object's local up axis.
 */
using UnityEngine;


public class AddForce : MonoBehaviour
{
    public Rigidbody Rb;
    void Start()
    {
        Rb = GetComponent<Rigidbody>();
    }
    public void AddForcePlayer()
    {
        Rb.AddForce(transform.up * 15f, ForceMode.Impulse);
    }
}
