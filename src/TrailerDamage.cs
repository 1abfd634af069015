/*
 * Deals one point of damage to the current car when the trailer hits anything other than a floor
 * trigger or the car, then ignores further hits until a cooldown ends.
 */
using UnityEngine;

public class TrailerDamage:MonoBehaviour
{
    private float damageTimer;
    private bool gotDamage;
    public float damageInterval = 0.5f;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "FloorTriger")
            return;
        if(!gotDamage && collision.gameObject.tag != "Car")
        {
            gotDamage = true;
            GameManager.instance.currentCar.SetDamage(1);
        }
    }
    private void Update()
    {
        if(gotDamage)
        {
            // damageTimer starts at 0, so the first hit's cooldown ends on the next frame. After
            // that it is reset to damageInterval, so with 0.5 later hits are at least half a
            // second apart.
            damageTimer -= Time.deltaTime;
            if (damageTimer <= 0)
            {
                damageTimer = damageInterval;
                gotDamage = false;
            }
        }
    }
}
