/*
 * Switches the three floor mirror reflections when a Car-tagged collider enters this trigger,
 * leaving at most the chosen floor's reflection enabled. FloorToActivate picks the floor: 0 turns
 * all three off, and 1 to 3 enable only the matching one.
 */
using UnityEngine;

public class FloorActivator : MonoBehaviour
{
    public MirrorReflectionCustom floorOne;
    public MirrorReflectionCustom floorTwo;
    public MirrorReflectionCustom floorThree;
    public int FloorToActivate;

    private void Start()
    {
        // A missing floor reference is logged and the component turned off, because every switch
        // branch below touches all three.
        if (floorOne == null || floorTwo == null || floorThree == null)
        {
            Debug.LogError("Render Target Desactivator not setted up proprely, HUGE performance problem fix FloorActivator.cs on Floor_X_Triger");
            this.enabled = false;
            return;
        }
        // An out-of-range number is only logged. On entry it falls to the default branch, which
        // turns every reflection off.
        if (FloorToActivate < 0 || FloorToActivate > 3)
        {
            Debug.LogError("invalid floor number on FloorActivator.cs on Floor_X_Triger");
            return;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Car")
        {
            switch (FloorToActivate)
            {
                case 0:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    break;
                case 1:
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    floorOne.enabled = true;
                    break;
                case 2:
                    floorOne.enabled = false;
                    floorThree.enabled = false;
                    floorTwo.enabled = true;
                    break;
                case 3:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = true;
                    break;
                default:
                    floorOne.enabled = false;
                    floorTwo.enabled = false;
                    floorThree.enabled = false;
                    break;
            }
        }
    }
}
