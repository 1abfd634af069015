/*
 * Holds the shop camera and spawn point; shopItem is set at runtime and never serialized.
 */
using UnityEngine;

public class ShopItemSpawn : MonoBehaviour
{
    public Camera shopCamera;
    public Transform spawnPoint;

    [System.NonSerialized]
    public ShopItem shopItem;
}
