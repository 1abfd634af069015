/*
 * Sends one MenuManager command on click: open a menu with the configured parent-close and history
 * flags, close a given menu, close all menus, or close the current one. The hotkey triggers the
 * same action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class MenuButton : MonoBehaviour, IPointerClickHandler
{
    public enum ButtonType { OpenMenu, CloseMenu, CloseAllMenus, CloseCurrentMenu }

    public int menuIndex;
    public ButtonType buttonType;
    public KeyCode hotkey;
    public bool closeParentMenu = true;
    public bool saveMenuToHistory = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Without a MenuManager the click does nothing.
        if (MenuManager.instance == null)
        {
            return;
        }

        switch (buttonType)
        {
            case ButtonType.OpenMenu:
                MenuManager.instance.OpenMenu(menuIndex, closeParentMenu, saveMenuToHistory);
                break;
            case ButtonType.CloseMenu:
                MenuManager.instance.CloseMenu(menuIndex);
                break;
            case ButtonType.CloseAllMenus:
                MenuManager.instance.CloseAllMenus();
                break;
            case ButtonType.CloseCurrentMenu:
                MenuManager.instance.CloseCurrentMenu();
                break;
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(hotkey))
        {
            // Passes null because the click handler never reads the event data.
            OnPointerClick(null);
        }
    }
}
