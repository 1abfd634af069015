/*
 * Hides the listed mesh renderers while a Car-tagged collider is inside this trigger and shows
 * them again when it leaves.
 */
using UnityEngine;

public class FloorDesactivator : MonoBehaviour
{
    public MeshRenderer[] objectsToDisable;

    private void Start()
    {
        // An empty list is treated as a setup mistake: it is logged at normal level and the
        // component is turned off.
        if (objectsToDisable.Length < 1)
        {
            Debug.Log("Floor desactivator optimisation is not setted up proprely");
            this.enabled = false;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Car")
        {
            for (int i = 0; i < objectsToDisable.Length; i++)
            {
                objectsToDisable[i].enabled = (false);
            }
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "Car")
        {
            for (int i = 0; i < objectsToDisable.Length; i++)
            {
                objectsToDisable[i].enabled = (true);
            }
        }
    }
}
