/*
 * On click, plays a video ad. Once it finishes, the button hides itself, adds amount to the
 * player's money, opens the message menu showing the formatted sum, and schedules its own return.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.Menus;
using UnityEngine.EventSystems;

public class WachtAdForMoneyButton : MonoBehaviour ,IPointerClickHandler {

	[MenuName]
	public int AddMoneyMessage;
	public int amount = 500;
	public float disableTime = 1000;
	public void OnPointerClick(PointerEventData eventData)
	{
		VideoAdHandler.instance.ShowAdvertisement(()=>
		{
			this.gameObject.SetActive(false);
			GameData.instance.AddMoney(amount);
			MessageMenu menu = MenuManager.instance.OpenMenu(AddMoneyMessage, false, true).menu.GetComponent<MessageMenu>();
			menu.message = "You have received $" + UtilityFunctions.ConvertToMoney(amount);
			// Invoke counts scaled game time, so the default disableTime of 1000 brings the button
			// back after about 16.7 minutes of play.
			Invoke("enableButton",disableTime);
		});
	}
    private void enableButton()
    {
        this.gameObject.SetActive(true);
    }
}
