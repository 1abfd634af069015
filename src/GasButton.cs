/*
 * Works like a hold-to-accelerate pedal: pressing sets the current car's throttle input to full
 * (1) and releasing sets it to 0, doing nothing when there is no game manager or current car.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GasButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputThrottle = 1;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputThrottle = 0;
        }
    }
}
