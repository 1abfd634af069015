// Stand-in for the car pack's AxisCarController: driver inputs and the gear (0 P, 1 R, 2 N, 3 D) with a change callback.
using UnityEngine;

public class AxisCarController : MonoBehaviour
{
    public bool disableInput;
    public float inputThrottle;
    public float inputBrake;
    public float inputSteer;
    [SerializeField] int gear;

    [System.NonSerialized] public System.Action<int> GearChanged;

    public int inputGear
    {
        get { return gear; }
        set
        {
            if (gear == value)
            {
                return;
            }
            gear = value;
            GearChanged?.Invoke(gear);
        }
    }
}
