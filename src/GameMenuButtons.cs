/*
 * Menu buttons that stop the music and then go to the main menu scene, reload the game scene, or
 * start the next mission. They fire on a click or on a hotkey.
 */
using WelbeVel;
using WelbeVel.Menus;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameMenuButtons : MonoBehaviour, IPointerClickHandler
{
    public enum ButtonType
    {
        MainMenu, Replay, NextLevel
    }

    public ButtonType buttonType;
    public KeyCode hotkey;

    public void OnPointerClick(ButtonType buttonType)
    {
        if (MenuManager.instance == null)
            return;
        AudioManager.instance.StopMusic();
        switch (buttonType)
        {
            case ButtonType.MainMenu:
                MenuManager.instance.CloseAllMenus();
                LoadingScreen.instance.Load(GameData.instance.mainMenuSceneName);
                break;
            case ButtonType.Replay:
                MenuManager.instance.CloseAllMenus();
                LoadingScreen.instance.Load(GameData.instance.gameSceneName);
                break;
            case ButtonType.NextLevel:
                LevelManager.instance.StartNextMission();
                break;
            default:
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        this.OnPointerClick(buttonType);
    }

    public void Update()
    {
        if (Input.GetKeyDown(hotkey))
        {
            // null cannot convert to the ButtonType enum, so this call resolves to the
            // PointerEventData overload, which acts on the configured buttonType.
            this.OnPointerClick(null);
        }
    }
}
