/*
 * Hides its own object on Start; when clicked, it loads iCloud data and then restores the game
 * data from the cloud.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using UnityEngine.EventSystems;
using WelbeVel.iCloud;

// restore the purchases
public class RestorePurchases : MonoBehaviour, IPointerClickHandler
{
    // load icloud data
    public void OnPointerClick(PointerEventData eventData)
    {
        iCloudGameSaving.LoadData();
        GameData.instance.RestoreGameDataFromCloud();
    }

    void Start () {
        gameObject.SetActive(false);
    }
}
