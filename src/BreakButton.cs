/*
 * Holds the current car's brake fully on while the pointer is down on this element and releases it
 * on pointer up. Both handlers skip silently when there is no game manager or no current car.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BreakButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
            GameManager.instance.currentCar.axisCarController.inputBrake = 1f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
            GameManager.instance.currentCar.axisCarController.inputBrake = 0f;
    }
}
