/*
 * Outside the scene at build index 1, spawns the trailer at spawnPoint, hangs it on this object's
 * HingeJoint and hands it to CarPlayer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrailerSpawner : MonoBehaviour
{
    public Transform spawnPoint;
    public GameObject trailer;
    
    private void Start()
    {
        // Build index 1 is the only scene in which no trailer is spawned.
        bool isGame = SceneManager.GetActiveScene().buildIndex != 1;

        if (isGame)
        {
            // Uses the truck's rotation, not spawnPoint's, so the trailer faces the same way as
            // the truck.
            GameObject temp = Instantiate(trailer, spawnPoint.position, transform.rotation);
            HingeJoint joint = GetComponent<HingeJoint>();
            joint.connectedBody = temp.GetComponent<Rigidbody>();
            joint.connectedAnchor = spawnPoint.position;
            GetComponent<CarPlayer>().trailer = temp;
        }
    }

}
