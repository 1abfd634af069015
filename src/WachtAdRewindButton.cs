/*
 * On click, while a GameManager exists, plays a video ad. Afterwards it closes all menus and, 0.2
 * seconds later, puts the game into the rewind state.
 */
using UnityEngine;
using WelbeVel.Menus;
using UnityEngine.EventSystems;

public class WachtAdRewindButton : MonoBehaviour ,IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData){
		
		if(GameManager.instance!=null){
            VideoAdHandler.instance.ShowAdvertisement(()=>{
                MenuManager.instance.CloseAllMenus();
                Invoke("StartRewind",0.2f);
            });
		}
	}
	/// <summary>
	/// The state check keeps a repeated call from setting GameRewind again while rewind is already
	/// under way.
	/// </summary>
	private void StartRewind(){
		// Start Rewind transition period
		if(GameManager.instance.state.currentState != GameManager.GameState.GameRewind)
			GameManager.instance.state.SetState(GameManager.GameState.GameRewind, false);
    }
}
