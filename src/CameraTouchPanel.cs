using UnityEngine;
using UnityEngine.EventSystems;

public class CameraTouchPanel: MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Vector2 origin;
    
    private bool isDragging;
    private Quaternion rotation;

    public float drag = 50f;
    public float multiplier = 10f;
    private Vector2 force;

    // Use this for initialization
    void Awake()
    {
        rotation = Quaternion.identity;
    }

    // OnDrag Callback for Unity Event Trigger
    public void OnDrag(PointerEventData eventData)
    {
        force += eventData.delta * Time.deltaTime * multiplier;
    }

    // OnPointerDown Callback for Unity Event Trigger
    public void OnPointerDown(PointerEventData eventData)
    {
    }

    // OnPointerUp Callback for Unity Event Trigger
    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public Quaternion GetRotation()
    {
            force /= 1f + drag * Time.deltaTime;
            rotation = Quaternion.Euler(0f, -force.x + rotation.eulerAngles.y, 0f);
        return rotation;
    }
}
