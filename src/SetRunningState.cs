/*
 * Groups the child animals and cycles them between free movement and a hold. While any collider is
 * inside the trigger, they run and the goat warning is shown.
 */
using System.Collections;
using UnityEngine;

public class SetRunningState : MonoBehaviour
{
    RunningAnimal[] animals;
    public float activeTimeMin = 3;
    public float activeTimeMax = 10;
    public float pauseTimeMin = 6;
    public float pauseTimeMax = 8;

    void Awake()
    {
        animals = transform.GetComponentsInChildren<RunningAnimal>();
        foreach (RunningAnimal a in animals)
        {
            // Awake precedes each animal's Start, so they begin on the walking clip.
            a.curAnim = RunningAnimal.AnimStates.Walking;
        }
        StartCoroutine(PauseAnimals());
        // Detaching keeps the group's world pose but frees it from the parent's later movement.
        transform.SetParent(null);
    }

    IEnumerator PauseAnimals()
    {
        foreach (RunningAnimal animal in animals)
        {
            animal.stopRunning = false;
        }

        yield return new WaitForSeconds(Random.Range(activeTimeMin, activeTimeMax));

        foreach (RunningAnimal animal in animals)
        {
            // While this is set, an animal that finishes its loop stays hidden in DelayRespawn
            // until the next active phase.
            animal.stopRunning = true;
        }

        yield return new WaitForSeconds(Random.Range(pauseTimeMin, pauseTimeMax));
        StartCoroutine(PauseAnimals());
    }

    void OnTriggerEnter()
    {
        foreach (RunningAnimal a in animals)
        {
            a.curAnim = RunningAnimal.AnimStates.Running;
        }
        GameManager.instance.goatWarning.SetActive(true);
    }

    void OnTriggerExit()
    {
        foreach (RunningAnimal a in animals)
        {
            a.curAnim = RunningAnimal.AnimStates.Walking;
        }
        GameManager.instance.goatWarning.SetActive(false);
    }
}
