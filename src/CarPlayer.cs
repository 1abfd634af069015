using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// This is the main class for the player's car. Contains logic for damage, camera and getting other components.
/// </summary>
public class CarPlayer : MonoBehaviour {    
    /// <summary>
    /// Each Camera point will have it's owns settings
    /// </summary>
    [System.Serializable]
    public class CameraSettings
    {
        public CamPos camType = CamPos.Back;
        public Transform target; //target is the new position of the camera
        public Transform InReverseTarget;
        public CarCameras.Cameras cameraType;
        public float YawAngle;
        public float distance = 4;
        public float height = 2;
        public float pitchAngle = -4f / 3f;
        public float rotationDaming = 3;
        public float heightDaming = 100;
    }

    public enum CamPos
    {
        Back, Front, Top
    }

    /// <summary>
    /// This is the trailer associated with this car. This is set by the Dump level. And will be updated when player collects a new trailer
    /// </summary>
    [HideInInspector] public GameObject trailer;

    [Header("Car Settings")] public CameraSettings[] cameraSettings;
    public int currentCamera = 0; //This is the current camera position in the cameraSettings array
    private CamPos currentCamType;
    public CameraSettings currentCameraSettings => cameraSettings[currentCamera];    
    
    // direction of car movement
    public bool inReverse { get; set; }

    private CarCameras carCameras; //Reference to the CarCameras script handling cameras movement

    //These are the cars components, cached to avoid spending time on using GetComponent during the game
    
    /// <summary>
    /// Handles race mode game play logic
    /// </summary>
    public AxisCarController axisCarController { get; private set; }
    
    /// <summary>
    /// Handles car movement calculations
    /// </summary>
    public Drivetrain drivetrain { get; private set; }
    
    /// <summary>
    /// Holds the car's rigidbody, this is used to for changing the center of mass and changing the car.
    /// Driving the car is done by the physics system
    /// </summary>
    public Rigidbody carRigidbody { get; private set; }
    public SoundController soundController { get; private set; }
    
    [Header("Damage")] 
    public float damageMinVelocity; //Damage will register if the car collides with another object with a velocity higher then this.
    public float maxHealth = 20f; //This is the maximum health, and also the damage amount after a game over because of full damage
    public float damageHitCost = 0.3f; //This is the cost of a hit, increases damage with this amount
    public float maxHitDamage = 2; //Maximum value any single damage can do
    public bool disableDamage; //Will block damage taken if active.
    
    private float vibrateTime;
    
    public System.Action<float> GotDamage; //Gets triggered everytime the player's got damage
    public System.Action<float> healthChanged; //Gets triggered everytime the player's health changed
    
    //Internal
    private float _health;
    private float damageTimer = 0; //Damage applied at this interval
    private bool gotDamage; //Ready to Get Damage
    
    //sound clips
    public AudioClip gameOverHitSound;
    public float vibrateDuration = 0.5f;
    public bool doVibrate { get; set; }
    public float damageInterval = 0.5f;

    public float health
    {
        get => _health;
        set
        {
            _health = value;
            healthChanged?.Invoke(value);
        }
    }

    
    protected virtual void Awake()
    {
        drivetrain = GetComponent<Drivetrain>();
        axisCarController = GetComponent<AxisCarController>();
        carCameras = Camera.main.GetComponent<CarCameras>();
        soundController = GetComponent<SoundController>();
        
        carRigidbody = GetComponent<Rigidbody>();
        
        _health = maxHealth;

        damageTimer = damageInterval;
        
        ResetCar();
    }

    protected virtual void Start()
    {
        //Add gearChange Camera method here
        axisCarController.GearChanged = GearChanged;
    }
    
    /// <summary>
    /// This resets the car to its original state
    /// </summary>
    public virtual void ResetCar() 
    {
        vibrateTime = vibrateDuration + 1;
        drivetrain.throttle = 0;
    }
    
    /// <summary>
    /// Checks if cars collide with object of big enough of velocity
    /// </summary>
    /// <param name="collision"></param>
    protected virtual void OnCollisionEnter(Collision collision) {
        if(collision.gameObject.tag == "FloorTriger"){
            return;
        }
        if (gotDamage || disableDamage) return;
        if (collision.relativeVelocity.magnitude < damageMinVelocity) return;
        gotDamage = true;
        SetDamage(damageHitCost);
    }
    
    /// <summary>
    /// Set's damage. this is the "official" method to damage the car with. Call this instead of changing health variable
    /// Will also update variables and trigger System.Action GotDamage call
    /// </summary>
    /// <param name="value"></param>
    public virtual void SetDamage(float value)
    {
        doVibrate = GameData.instance.vibration;
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.TakeDamage, 1);
        health = Mathf.Clamp(health - value,0, maxHealth);//This will trigger the healthChanged System.Action also

        if (health == 0)
        {
            GameManager.instance.GameOver(GameManager.GameOverType.TooMuchDamage);
            AudioManager.instance.PlayOneShot(gameOverHitSound, 1, AudioManager.AudioType.FX );
        }
        
        //trigger GotDamage event
        GotDamage?.Invoke(value);
    }    
    
    /// <summary>
    /// Sets the camera logic depending on the inReverse value.
    /// Example the rear view camera should not look forward when the car is driving in reverse, and vice versa.
    /// This is set via several predefined camera modes.
    /// </summary>
    public virtual void SetCamera() //This sets the target/location of the camera. And some other settings through the carCameras script
    {
        if(carCameras == null) carCameras = Camera.main.GetComponent<CarCameras>();

        if (carCameras != null) {
            if(inReverse) {
                if(currentCameraSettings.InReverseTarget!=null){
                    carCameras.target = currentCameraSettings.InReverseTarget;
                } else {
                    currentCameraSettings.target.localEulerAngles = new Vector3(0, 180, 0);
                    carCameras.target = currentCameraSettings.target;
                }
            } else {
                currentCameraSettings.target.localEulerAngles = new Vector3(0, 0, 0);
                carCameras.target = currentCameraSettings.target;
            }

            //Other camera settings
            carCameras.mycamera = currentCameraSettings.cameraType;
            carCameras.distance = currentCameraSettings.distance;
            carCameras.height = currentCameraSettings.height;
            carCameras.yawAngle = currentCameraSettings.YawAngle;
            carCameras.pitchAngle = currentCameraSettings.pitchAngle;
            carCameras.rotationDamping = currentCameraSettings.rotationDaming;
            carCameras.heightDamping = currentCameraSettings.heightDaming;
        }
    }
    
    /// <summary>
    /// Registers the reverse gear when the car is driving back, will change camera settings depending on modes selected in currentCameraSettings
    /// </summary>
    /// <param name="gear"></param>
    public virtual void GearChanged(int gear)
    {
        inReverse = gear == 1;
        SetCamera();
    }
    
    /// <summary>
    /// Switch between cameras,updates the carCameras so they use another position as a tartget
    /// </summary>
    /// <param name="camType"></param>
    public virtual void SwitchCamera(CamPos camType) //Changes the current camera and calls SetCamera
    {
        //find the camera
        for (int i = 0; i < cameraSettings.Length; i++) {
            if (cameraSettings[i].camType == camType) {
                currentCamera = i;
                SetCamera();
                break;
            }
        }
    }  
        
    protected virtual void Update()
    {
        //Damage
        if (gotDamage)
        {
            damageTimer -= Time.deltaTime;

            if (damageTimer <= 0)
            {
                damageTimer = damageInterval;
                gotDamage = false;
            }
        }

        if (doVibrate)
        {
            vibrateTime = 0;
            doVibrate = false;
        }
        
        //Only vibrate if there is no damage
        vibrateTime += Time.deltaTime;
        
        if(vibrateTime < vibrateDuration && !disableDamage) Handheld.Vibrate();

        AchievementsManager.instance.DrivenDistance = carRigidbody.velocity.magnitude * Time.deltaTime; // the setter adds
    }
}
