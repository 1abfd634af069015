using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using WelbeVel.Menus;

/// <summary>
/// This class will switch between two menu's
/// Mainly used in the main menu with the right and left arrows on the side
/// </summary>
public class SwitchMenu : MonoBehaviour {

    // Use this for initialization
    protected virtual void Awake () {
        SetMenuActive(currentMenu);
        if(nextMenuButton != null)
            nextMenuButton.onClick.AddListener(NextMenu);
        if (previousMenuButton != null)
            previousMenuButton.onClick.AddListener(PreviousMenu);
    }

    // array of menu windows
    public RectTransform[] menus;
    // current menu number
    public int currentMenu = 0;
    // Boolean if you can swich back to the original menu
    public bool canLoop = true;

    // button to sawich to next or previous menu
    [Header("Buttons")]
    public Button nextMenuButton;
    public Button previousMenuButton;

    // Set menu active , set bool all other to false and set true for current bool
    public void SetMenuActive(int value)
    {
        if (menus == null)
            return;
        for (int i = 0; i < menus.Length; i++)
        {
            menus[i].gameObject.SetActive(i == value);
        }
        currentMenu = value;
    }

    // next menu button action
    public void NextMenu()
    {
        if (currentMenu + 1 < menus.Length)
        {
            SetMenuActive(currentMenu + 1);
        }
        else if (canLoop)
        {
            SetMenuActive(0);
        }
    }

    // previous menu button action
    public void PreviousMenu()
    {
        if (currentMenu - 1 >= 0)
        {
            SetMenuActive(currentMenu - 1);
        }
        else if (canLoop)
        {
            SetMenuActive(menus.Length - 1);
        }
    }
}
