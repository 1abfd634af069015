/*
 * Watches the bus tilt and ends the game when the bus stays tipped past offRoadAngle. Each pass
 * checks roll (z) first, then pitch (x). A tilted reading is confirmed after secondsToFail. A pass
 * that finds no lasting tilt schedules the next pass after updateRate. A confirmed tilt reports
 * game over, then polls until the game is in progress again before checking resumes, so each path
 * starts exactly one successor.
 */
using System.Collections;
using UnityEngine;

public class BusOffRoad : MonoBehaviour {

    public float offRoadAngle;
    private Vector3 busAngle;
    private float secondsToFail = 1f;
    private float updateRate = 1f;

	// Use this for initialization
	void Start () {
        StartCoroutine(CheckOffRoad());
	}

    private IEnumerator CheckOffRoad()
    {
        busAngle = transform.eulerAngles;        

        // Euler angles read 0 to 360, so a tilt to one side shows just above 0 and a tilt to the
        // other shows just below 360. With offRoadAngle 40, a z of 300 falls in the second branch,
        // while 330 still counts as on the road.
        if (busAngle.z > offRoadAngle && busAngle.z <= 180) 
        {
            // The tilt must still hold after the wait, so a brief wobble does not end the game.
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.z > offRoadAngle && busAngle.z <= 180)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.z < 360 - offRoadAngle && busAngle.z > 180)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if ( busAngle.z < 360 - offRoadAngle && busAngle.z > 180)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.x > offRoadAngle && busAngle.x <= 180)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.x > offRoadAngle && busAngle.x <= 180)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else if (busAngle.x < 360 - offRoadAngle && busAngle.x > 180)
        {
            yield return new WaitForSeconds(secondsToFail);
            busAngle = transform.eulerAngles;
            if (busAngle.x < 360 - offRoadAngle && busAngle.x > 180)
            {
                OffRoad();
            }
            else
            {
                StartCoroutine(RestartCoroutine());
            }
        }
        else
        {
            StartCoroutine(RestartCoroutine());
        }
    }

    private void OffRoad()
    {
        GameManager.instance.GameOver(GameManager.GameOverType.OffRoad);
        // Checking stays paused, polled every updateRate seconds, until the game manager reports
        // GameInProgress again.
        StartCoroutine(WaitForRewind());
    }

    private IEnumerator RestartCoroutine()
    {
        yield return new WaitForSeconds(updateRate);
        StartCoroutine(CheckOffRoad());
    }

    private IEnumerator WaitForRewind()
    {
        while(GameManager.instance.state.currentState != GameManager.GameState.GameInProgress)
        {
            yield return new WaitForSeconds(updateRate);
        }
        StartCoroutine(CheckOffRoad());
    }
}
