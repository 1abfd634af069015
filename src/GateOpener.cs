/*
 * Swings a gate about its z axis when a collider tagged BusTrigger enters or stays in this
 * trigger, and swings it back when that collider leaves. gateBussy keeps a second coroutine from
 * starting while one runs, and gateOpened records which way the last swing ended. OnTriggerStay
 * retries the opening if the bus is still inside when a swing finishes.
 */
using UnityEngine;
using System.Collections;

public class GateOpener : MonoBehaviour
{
    public Transform gate;

    private bool gateBussy;
    private bool gateOpened;
    public float direction = 1;

    // Use this for initialization
    void Start ()
    {
        gateBussy = false;
        gateOpened = false;
	
        if (gate == null)
        {
            Debug.LogError("Gate could not be found");
            enabled = false;
            return;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "BusTrigger")
        {
            if (!gateBussy)
            {
                if (!gateOpened)
                {
                    gateBussy = true;
                    StartCoroutine("GateOpening");
                }
            }
        }
    }

    void OnTriggerStay(Collider collision)
    {
        if (collision.tag == "BusTrigger")
        {
            if (!gateBussy)
            {
                if (!gateOpened)
                {
                    gateBussy = true;
                    StartCoroutine("GateOpening");
                }
            }
        }

    }

    void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "BusTrigger")
        {
            if (!gateBussy)
            {
                if (gateOpened)
                {
                    gateBussy = true;
                    StartCoroutine("GateClosing");
                }
            }
        }
    }

    IEnumerator GateOpening()
    {
        float timeBooster = 1.5f;
        float i = 1.6666f;
        float cosRot;

        while (i < 4.666f)
        {
            i += Time.deltaTime * timeBooster;
            // i runs from about 1.67 to 4.67 at 1.5 per second, so the swing takes about 2
            // seconds. Over that range sin(i) goes from about 0.995 to about -0.999, so z moves
            // from about -0.2 to about -90 degrees.
            cosRot = Mathf.Sin(i);
            gate.eulerAngles = new Vector3(
                gate.eulerAngles.x,
                gate.eulerAngles.y,
                cosRot * 45f - 45f);

            yield return null;
        }

        gateOpened = true;
        gateBussy = false;
    }

    IEnumerator GateClosing()
    {
        float timeBooster = 1.5f;
        float i = 4.6666f;
        float cosRot;

        while (i > 1.666f)
        {
            i -= Time.deltaTime * timeBooster;
            // The same curve in reverse takes z from about -90 degrees back to about -0.2 degrees.
            cosRot = Mathf.Sin(i);
            gate.eulerAngles = new Vector3(
                gate.eulerAngles.x,
                gate.eulerAngles.y,
                cosRot * 45f - 45f);

            yield return null;
        }

        gateOpened = false;
        gateBussy = false;
    }
}
