using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Menus;

/// <summary>
/// This file contains the behaviour for the settings menu
/// </summary>
public class Settings : MonoBehaviour, IMenuActive, IMenuInActive
{
    public Slider music;
    public Slider sound;
    public SwichButton controls;
    public Toggle vibration;

    /// <summary>
    /// Configure valuelisteners
    /// </summary>
    void Awake()
    {
        music.gameObject.SetActive(true);
        sound.gameObject.SetActive(true);
        controls.gameObject.SetActive(true);
        music.onValueChanged.AddListener(onMusicChanged);
        sound.onValueChanged.AddListener(onSoundChanged);
        controls.onValueChanged.AddListener(OnControlsChanged);
        vibration.onValueChanged.AddListener(onToggleChanged);
    }

    /// <summary>
    /// Set vibration on or off
    /// </summary>
    /// <param name="value"></param>
    void onToggleChanged(bool value)
    {
        GameData.instance.vibration = value;
    }

    /// <summary>
    /// Set music volume
    /// </summary>
    /// <param name="value"></param>
    void onMusicChanged(float value)
    {
        AudioManager.instance.musicVolume = value;
    }

    /// <summary>
    /// Set sound fx volume
    /// </summary>
    /// <param name="value"></param>
    void onSoundChanged(float value)
    {
        AudioManager.instance.fxVolume = value;
    }

    /// <summary>
    /// Set controls normal or reversed
    /// </summary>
    void OnControlsChanged(float value)
    {
        GameData.instance.invertControls = (int)value;

        // update inputs real time
        if (GameHud.instance != null)
        {
            GameHud.instance.SwitchControls((int)value);
        }
    }

    /// <summary>
    /// On menu in active
    /// Save game data
    /// </summary>
    public void MenuInActive()
    {
        GameData.instance.Save();
        AudioManager.instance.Save();
    }

    /// <summary>
    /// Set values, show achievement when pressed
    /// </summary>
    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.ChangeSettings, 1, false);
        music.value = AudioManager.instance.musicVolume;
        sound.value = AudioManager.instance.fxVolume;
        controls.value = GameData.instance.invertControls;
        vibration.isOn = GameData.instance.vibration;
    }
}
