using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

/// <summary>
/// This file contains the behaviour for the scripted rate window
/// Only primodal window this file has
/// When using on other games you only need this class and 'uimessagebox'
/// </summary>
public class RateMe : MonoBehaviour
{
    public int maxCount = 4;

    // Use this for initialization
    void Start()
    {
        int count = PlayerPrefs.GetInt("rateMe", 0);
        count++;
        if (count > maxCount)
        {
            count = 0;
            MenuManager.instance.MessageBox("Do you like to rate this game?", MessageType.RateMe, null, null);
        }
        PlayerPrefs.SetInt("rateMe", count);
    }

}
