/*
 * Runs an animal along a waypoint loop at a randomized speed, looping its walking or running clip.
 * Reaching the last waypoint sends it back to the first, facing the second. It then stays hidden
 * while DelayRespawn waits out any stopRunning hold, rerolls the speeds and waits a random delay.
 * A separate coroutine voices random sounds, and collisions play a cry plus the car impact sound.
 */
using System.Collections;
using UnityEngine;

public class RunningAnimal : MonoBehaviour
{
    public Transform[] wayPointList;
    public int currentWayPoint;
    private Transform targetWayPoint;
    /// <summary>
    /// curAnim is cast to an index into animClips, animSpeeds and runSpeedsRand, so each needs an
    /// entry for Running (0) and Walking (1).
    /// </summary>
    public AnimStates curAnim = AnimStates.Running;
    public float[] runSpeeds;
    float[] runSpeedsRand;
    public float[] animSpeeds = { 1.5f, 1 };
    public float delayMin = 1;
    public float delayMax = 4;
    Animation anim;
    public AnimationClip[] animClips;
    public bool stopRunning;
    SkinnedMeshRenderer animalMesh;
    AudioSource audioSource;
    public AudioClip[] animalSounds;
    private bool isSpawned = true;
    SoundController carSounds;

    public enum AnimStates
    {
        Running,
        Walking
    }

    void Start()
    {
        animalMesh = GetComponentInChildren<SkinnedMeshRenderer>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animation>();
        carSounds = FindObjectOfType<SoundController>();
        anim.Play(animClips[(int)curAnim].name);
        anim[animClips[(int)curAnim].name].speed = animSpeeds[(int)curAnim];
        isSpawned = true;
        runSpeedsRand = new float[runSpeeds.Length];
        StartCoroutine(PlayAnimalSounds());
        // The coroutine runs to its first yield at once. The animal therefore begins hidden and
        // still, with runSpeedsRand already filled, until the first delay ends.
        StartCoroutine(DelayRespawn());
    }

    void Update()
    {
        if (isSpawned)
        {
            // Restarting the clip whenever it is not playing also picks up a change to curAnim
            // made from outside.
            if (!anim.IsPlaying(animClips[(int)curAnim].name))
            {
                anim.Play(animClips[(int)curAnim].name);
                anim[animClips[(int)curAnim].name].speed = animSpeeds[(int)curAnim];
            }

            if (currentWayPoint < wayPointList.Length)
            {
                if (targetWayPoint == null)
                    targetWayPoint = wayPointList[currentWayPoint];
                walk();
            }
        }
    }

    void walk()
    {
        transform.forward = Vector3.RotateTowards(transform.forward, targetWayPoint.position - transform.position, runSpeedsRand[(int)curAnim] * Time.deltaTime, 0.0f);
        transform.position = Vector3.MoveTowards(transform.position, targetWayPoint.position, runSpeedsRand[(int)curAnim] * Time.deltaTime);

        // MoveTowards lands exactly on the target once it is within reach, so this test is met.
        // The same speed serves as radians per second for turning and units per second for moving.
        if (transform.position == targetWayPoint.position)
        {
            currentWayPoint++;
            // The reset needs at least two waypoints. The next target is index 1 because the
            // animal already stands on waypoint 0.
            if (currentWayPoint >= wayPointList.Length)
            {
                transform.position = wayPointList[0].position;
                transform.rotation = wayPointList[0].rotation;
                transform.LookAt(wayPointList[1].position);
                currentWayPoint = 1;
                StartCoroutine(DelayRespawn());
            }
            targetWayPoint = wayPointList[currentWayPoint];
        }
    }

    IEnumerator DelayRespawn()
    {
        isSpawned = false;
        animalMesh.enabled = false;
        while (stopRunning)
        {
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < runSpeeds.Length; i++)
            runSpeedsRand[i] = Random.Range(runSpeeds[i] * 0.8f, runSpeeds[i] * 1.2f);

        float randWait = Random.Range(delayMin, delayMax);

        yield return new WaitForSeconds(randWait);
        animalMesh.enabled = true;
        isSpawned = true;
    }

    private void OnCollisionEnter(Collision col)
    {
        int sound = Random.Range(0, animalSounds.Length);
        audioSource.pitch = Random.Range(.9f, 1.1f);
        audioSource.PlayOneShot(animalSounds[sound], 1);
        carSounds.PlayImpactSound();
    }

    IEnumerator PlayAnimalSounds()
    {
        yield return new WaitForSeconds(Random.Range(2f, 6f));
        if (!audioSource.isPlaying && curAnim == AnimStates.Running && !stopRunning)
        {
            int randomSound = Random.Range(0, animalSounds.Length);
            audioSource.pitch = Random.Range(.9f, 1.1f);
            audioSource.PlayOneShot(animalSounds[randomSound], 0.5f);
        }
        // Starting a fresh coroutine keeps the sound loop going for the life of the object.
        StartCoroutine(PlayAnimalSounds());
    }
}
