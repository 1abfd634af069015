/*
 * Tracks whether a car or trailer overlaps this trigger, for the parking spot checks.
 */
using UnityEngine;

public class ParkHitBox : MonoBehaviour
{
    public bool isTriggerd { get; set; }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car" ||  other.tag == "Trailer")
        {
            isTriggerd = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Re-setting here matters when both are inside: if one leaves, Exit clears the flag and
        // the next Stay from the other restores it.
        if (other.tag == "Car" ||  other.tag == "Trailer")
        {
            isTriggerd = true;
        }
    }
    
    
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Car" ||  other.tag == "Trailer")
        {
            isTriggerd = false;
        }
    }

    void OnDisable()
    {
        isTriggerd = false;
    }
}
