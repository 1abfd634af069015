/*
 * Inspector data for one shop car: its name, id, cost, lock state, stats (health defaults to 3)
 * and the prefab shown in the shop.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public string itemName;
    public int id;
    public bool locked;
    public int softCost;
    public float engine;
    public float health = 3;
    public float brake;
    public float steering;

    [Header("Prefab to show in shop")]
    public GameObject shopCar;
}
