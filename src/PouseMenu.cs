using UnityEngine;
using WelbeVel.Menus;
using WelbeVel;

/// <summary>
/// This file contains the behaviour for the pouse menu
/// </summary>
public class PouseMenu : MonoBehaviour, IMenuActive {

    // reference to objectives
    public Objectives objectives;

    /// <summary>
    /// set objectives when menu is activated
    /// </summary>
    public void MenuActive()
    {
        objectives.SetObjectives();
    }
}
