/*
 * Starts the parent rock slide for any collider that enters, then deactivates itself so it fires
 * once.
 */
using UnityEngine;

public class RockSlideTrigger : MonoBehaviour
{
    private RockSlide rockSlide;

    private void Start()
    {
        rockSlide = GetComponentInParent<RockSlide>();
    }

    void OnTriggerEnter(Collider col)
    {
        rockSlide.StartRockSlide();
        this.gameObject.SetActive(false);
    }
}
