using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// This is the class for parking spot objects. adding variables and methods for the parking spots
///
/// </summary>
public class ParkSpot : MonoBehaviour
{
    /// <summary>
    /// The hitboxes of trigger box objects for a parking spot, used for detection if car is parked in P spot
    /// </summary>
    public ParkHitBox[] ParkHitBox;
    
    /// <summary>
    /// The ParkingSpot mesh used for collecting color data
    /// </summary>
    public MeshRenderer[] meshRenderer;

    /// <summary>
    /// The ParkingSpot text object, shown while the car is not parked
    /// </summary>
    public GameObject ParkingText;
    
    /// <summary>
    /// This is the timer game object, will update with all the visualization of the timer. Collection of car to start the timer is done through this class
    /// </summary>
    protected ParkTimer timer;
    
    /// <summary>
    /// Color used at car state "Good parked", car completely within parking bounds
    /// </summary>
    public Color goodParkedColor = Color.green;
    
    /// <summary>
    /// Color used at car state "Bad parked", car is within bounds but not completely within, car is not parked
    /// </summary>
    public Color badParkedColor = Color.yellow;

    /// <summary>
    /// Color used at car state "Not parked", no carTrigger interaction
    /// </summary>
    public Color notParkedColor = Color.red;

    protected virtual void OnTriggerStay(Collider other)
    {
        //check distance from trigger and check if parked correctly with hitboxes
        if (other.tag == "Car")
        {
            //Hide spot finder
            GameHud.instance.SetSpotfinder(false);
            
            //Check if directions of objects are the same then compare hitboxes
            //Calculate a dot product between both car forward vector and the parking spot forward vectors
            if (Vector3.Dot(other.transform.rotation * Vector3.forward,transform.rotation * Vector3.forward)>0) //If different angle do bad parking
            {

                    foreach (ParkHitBox parkHitBox in ParkHitBox)
                    {
                        if (!parkHitBox.isTriggerd)
                        {
                            BadParked(other, false);
                            return;
                        }
                    }

                    //if car is in the entire hitbox and within tolerance, set good parked
                    GoodParked(other);
                    

            }
            else
            {
                //This is hit if the player has the car positioned backwards
                BadParked(other, true);
            }
        }

        if (other.tag != "Trailer")
        {
            return;
        }

        {
            foreach (ParkHitBox parkHitBox in ParkHitBox)
            {
                if (!parkHitBox.isTriggerd)
                {
                    BadParked(other, false);
                    return;
                }
            }

            //if trailer is in the entire hitbox, set good parked
            GoodParked(other);
        }
    }

    private void Awake()
    {
        NotParked(); //deactivate timer too
        gameObject.SetActive(false);
    }

    void Start()
    {
        timer = GameHud.instance.parkTimer;
    }

    void OnEnable()
    {
        SetParkSpotColor(notParkedColor);
        SetParkSpotSilouette(notParkedColor, 1.0f);
    }
    
    void OnTriggerExit(Collider other)
    {
        //Set this to be not parked
        if (other.tag == "Car")
        {
            GameHud.instance.SetSpotfinder(true);
            GameHud.instance.ToggleCameraHelp(false);
            NotParked();
        }
    }

    /// <summary>
    /// Draw debug line and gizmo of ParkSpot
    /// </summary>
    protected virtual void OnDrawGizmos() {
        DebugExtension.DrawArrow(transform.position, transform.rotation * Vector3.forward, Color.green);

        Matrix4x4 matrix = Matrix4x4.TRS(transform.position + new Vector3(0f,.5f,0f), transform.rotation, Vector3.one);
        DebugExtension.DebugLocalCube(matrix, new Vector3(2f,1f,4f), Color.green);
    }

    /// <summary>
    /// changes Mesh color
    /// </summary>
    /// <param name="color"></param>
    public void SetParkSpotColor(Color color)
    {
        if (meshRenderer!= null)
        {
            foreach (MeshRenderer mr in meshRenderer)
            {
                mr.sharedMaterial.SetColor("_Color",color);
                mr.sharedMaterial.SetColor("_Color2",color);
                mr.sharedMaterial.SetColor("_Color3",color);
            }
        }
    }
    /// <summary>
    /// Changes silouette color, this is the overall color effecting all materials
    /// Aplha value is split in two for some mixer reason
    /// </summary>
    /// <param name="silouette"></param>
    /// <param name="aplha"></param>
    public void SetParkSpotSilouette(Color silouette, float aplha)
    {
        if (meshRenderer != null)
        {
            foreach (MeshRenderer mr in meshRenderer)
            {
                mr.sharedMaterial.SetColor("_Color3",silouette * aplha);
            }
        }
    }
    
    /// <summary>
    /// Changes state to being good parked. Will also call timer
    /// </summary>
    protected virtual void GoodParked(Collider other)
    {
        SetParkSpotColor(goodParkedColor);
        
        ParkingText.SetActive(false);
        
        AxisCarController axis = GameManager.instance.currentCar.axisCarController;

        if (axis.inputGear == 0)
        {
            if (timer != null)
            {
                timer.gameObject.SetActive(true); // use timer if shift is in P
                timer.StartTimer();
            }

            GameHud.instance.ToggleCameraHelp(false);
        }
        else
        {
            if (timer != null)
            {
                timer.gameObject.SetActive(false);
            }

            GameHud.instance.SetGearShiftArrow(0);
            GameHud.instance.ToggleCameraHelp(true);
        }
    }

    /// <summary>
    /// Changes state to being bad parked. Resets parking timer if active
    /// </summary>
    protected virtual void BadParked(Collider other, bool wrongDirection)
    {   
        GameHud.instance.ToggleCameraHelp(true);
        
        if (timer != null)
        {
            if (wrongDirection)
            {
                timer.gameObject.SetActive(true);
                timer.WrongParking();
            }
            else
            {
                timer.gameObject.SetActive(false);
            }
           
            
        }

        GameHud.instance.DisableGearShiftArrow();

        SetParkSpotColor(badParkedColor);
        
        ParkingText.SetActive(false);
    }

    /// <summary>
    /// Changes state to being not parked.
    /// </summary>
    protected virtual void NotParked()
    {
        SetParkSpotColor(notParkedColor);
        ParkingText.SetActive(true);
       
        if (timer != null)
        {
            timer.gameObject.SetActive(false); //stops timer aswell
        }
    }
}
