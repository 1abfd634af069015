/*
 * On click, switches the current car to this button's camera mode and advances every HUD camera
 * controller. It also hides the camera help arrows and stores a PlayerPrefs flag that keeps
 * GameHud from showing them again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraButton : MonoBehaviour, IPointerClickHandler
{
    [Header("Camera type")]
    public CarPlayer.CamPos camType;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.currentCar.SwitchCamera(camType);
        }

        for (int i = 0; i < GameHud.instance.camController.Length; i++)
        {
            GameHud.instance.camController[i].SwitchCamera(camType);
        }
        GameHud.instance.ToggleCameraHelp(false);
        PlayerPrefs.SetInt("DisableCameraButton", 1);
    }
}
