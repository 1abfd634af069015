using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel;
using WelbeVel.Menus;

/// <summary>
/// This file contains the behaviour of the ingame rewind button
/// </summary>
public class RewindButton : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The player can only use the rewind function when he has coins available
    /// set game in rewind state
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        if ((GameData.instance.totalCoins - 1) >= 0)
        {
            MenuManager.instance.CloseAllMenus();
            GameData.instance.totalCoins--;
            GameManager.instance.state.SetState(GameManager.GameState.GameRewind, false);
        }
    }
}
