using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This class is just for fun. 
/// You could use the steering wheel as an input as well.
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Button))]
public class SteeringWheelUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public Graphic UI_Element;

    public float maximumSteeringAngle = 200;
    public float wheelReleasedSpeed = 200;
    public AnimationCurve inputModifier;
    // reference to rect transform
    RectTransform rectT;
    // center screen position
    Vector2 centerPoint;
    // current wheel angle, the higher the angle the more you are steering
    float wheelAngle = 0;
    // previous pointer angle
    float wheelPrevAngle = 0;
    // is player grabbing the wheel, and rotating it?
    bool wheelBeingHeld = false;

    /// <summary>
    /// reference to rect trnasform
    /// update the rectangle once
    /// </summary>
    void Start()
    {
        rectT = UI_Element.rectTransform;
        UpdateRect();
    }
    /// <summary>
    /// this will update the steering wheel to a default position
    /// </summary>
    void Update()
    {
        //Logic for wheel release.
        if (!wheelBeingHeld && !Mathf.Approximately(0, wheelAngle))
        {
            float delta = wheelReleasedSpeed * Time.deltaTime;
            if (Mathf.Abs(delta) > Mathf.Abs(wheelAngle))
            {
                //The angle we have wouldn't dissapearing faster that it should. So we will clamp it so that it won't bounce from positive to negetive
                wheelAngle = 0;
            }
            else if (wheelAngle > 0)
            {
                wheelAngle -= delta;
            }
            else
            {
                wheelAngle += delta;
            }
        }

        // set angle
        this.rectT.localEulerAngles = Vector3.back * wheelAngle;

        // set steering power
        SetSteerInput();
    }

    /// <summary>
    /// get the angle relative to the maximum steering angle
    /// </summary>
    /// <returns></returns>
    public float GetClampedValue()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    public float GetAngle()
    {
        return wheelAngle;
    }

    /// <summary>
    /// Based of the speed set the min angle you can steer the cat
    /// for more speed less feedback on the wheel. also based on y-axis input number.
    /// </summary>
    public void SetSteerInput()
    {
        // set speed
        float speed = GetSpeed();
        // set maximum angle
        float maximumAngle = maximumSteeringAngle;
        // set relative velocity
        float relVelo = Mathf.Clamp(speed / 60, 0, 1);
        // set minimum angle
        float minAngle = 100;
        // set maximum angle
        maximumAngle -= (maximumAngle - minAngle) * relVelo;
        // set clamped input value
        float clampedInput = Mathf.Clamp(wheelAngle / maximumAngle, -1, 1);
        // get sign of steering input
        float sign = Mathf.Sign(clampedInput);
        // set input modifier
        UpdateSteerInput(inputModifier.Evaluate(clampedInput * sign) * sign);
        speed = inputModifier.Evaluate(clampedInput * sign) * sign;
    }

    /// <summary>
    /// get speed of car
    /// </summary>
    /// <returns></returns>
    float GetSpeed()
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            return Mathf.Abs(GameManager.instance.currentCar.drivetrain.wheelTireVelo) * 3.6f;
        }
        return 0;
    }

    /// <summary>
    /// set steering input
    /// </summary>
    void UpdateSteerInput(float value)
    {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputSteer = value;
        }
    }

    /// <summary>
    /// update sizes of the rect
    /// </summary>
    void UpdateRect()
    {
        Vector3[] corners = new Vector3[4];

        rectT.GetWorldCorners(corners);
        for (int i = 0; i < 4; i++)
        {
            corners[i] = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
        }

        Vector3 bottom = corners[0];
        Vector3 top = corners[2];
        float xDiff = top.x - bottom.x;
        float yDiff = top.y - bottom.y;
        Rect rect = new Rect(bottom.x, top.y, xDiff, yDiff);
        centerPoint = new Vector2(rect.x + rect.width * .5f, rect.y - rect.height * .5f);

    }

    /// <summary>
    /// when pressed set the angle
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 pointerPosition = eventData.position;
        wheelBeingHeld = true;
        wheelPrevAngle = Vector2.Angle(Vector2.up, pointerPosition - centerPoint);
    }

    /// <summary>
    /// when dragged set new angle
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // screen pos of input
        Vector2 pointerPosition = eventData.position;
        // angle of steering wheen
        float wheelNewAngle = Vector2.Angle(Vector2.up, pointerPosition - centerPoint);

        // if player input is close to centre then don't update the angle
        
        if (Vector2.Distance(pointerPosition, centerPoint) > 30)
        {
            if (pointerPosition.x > centerPoint.x)
            {
                wheelAngle += wheelNewAngle - wheelPrevAngle;
                
            }
            else
            {
                wheelAngle -= wheelNewAngle - wheelPrevAngle;
            }
        }
        
        // clamp angle
        wheelAngle = Mathf.Clamp(wheelAngle, -maximumSteeringAngle, maximumSteeringAngle);
        // set prev angle
        wheelPrevAngle = wheelNewAngle;
    }

    /// <summary>
    /// when released update and don't accept input anymore
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        OnDrag(eventData);
        wheelBeingHeld = false;
    }
}
