/*
 * A destructible road sign whose optional light is switched off on any collision; once a car has
 * hit it, the sign is removed when no camera renders it.
 */
using System.Runtime.ConstrainedExecution;
using UnityEngine;

public class DestructRoadsign : Destructible
{
    public GameObject lightObject;
    public static bool lightActive = false;
    
    public override void Start()
    {
        base.Start();

        // Without an assigned light, the first child of the first child is used; lightActive is
        // static, so one value applies to every sign as it starts.
        if (lightObject == null && transform.childCount>0 && transform.GetChild(0).childCount>0)
        {
            lightObject = transform.GetChild(0).GetChild(0).gameObject;
        }

        if (lightObject != null)
        {
            lightObject.SetActive(lightActive);
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
        // The base only marks Car_Coll hits as destroyed, so this adds the Car tag.
        if (coll.gameObject.tag == "Car")
        {
           destroyed = true;
        }

        if (lightObject != null) 
        {
            lightObject.SetActive(false);
        }
    }

    public override void OnTriggerEnter(Collider coll)
    {
        base.OnTriggerEnter(coll);
    }

    public override void OnTriggerStay(Collider coll)
    {
        base.OnTriggerStay(coll);
    }

    public override void OnTriggerExit(Collider coll)
    {
        base.OnTriggerExit(coll);
    }

    void OnBecameInvisible() {
        if(destroyed)
            Destroy(this.gameObject);
    }
}
