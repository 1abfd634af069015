/*
 * Base for props the car can knock over: the body stays asleep until hit, and the first hit by the
 * car's collider marks it destroyed.
 */
using UnityEngine;

/// <summary>
/// Base class for destructible objects
/// </summary>
public class Destructible : MonoBehaviour {

    [HideInInspector] public bool inRange;
    [HideInInspector] public Rigidbody myRigidbody;

    AudioSource audio;
    [HideInInspector] 
    public bool destroyed;
    
    public virtual void Start() { }
    public virtual void Awake()
    {
        if (GetComponent<Rigidbody>()) {
            myRigidbody = GetComponent<Rigidbody>();
            myRigidbody.useGravity = true;
            // Sleeping keeps the body still until a contact wakes it.
            myRigidbody.Sleep();
        }

        audio = GetComponent<AudioSource>();
    }
    
    public virtual void OnCollisionEnter(Collision coll) {
        
        if(coll.gameObject.tag=="Car_Coll")
        {
            // Needs an AudioSource on the same object; the sound plays on every Car_Coll hit, not
            // only the first.
            audio.PlayOneShot(audio.clip);
        }
        
        if (coll.gameObject.tag == "Car_Coll" && !destroyed) {
            destroyed = true;
        }        
    }
    public virtual void OnTriggerEnter(Collider coll) { }
    public virtual void OnTriggerStay(Collider coll) { }
    public virtual void OnTriggerExit(Collider coll) { }
}
