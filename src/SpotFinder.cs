using UnityEngine;

/// <summary>
/// This object will visualize a position of a parking spot. UI Element will always point at the visual parking spot
/// </summary>
public class SpotFinder : MonoBehaviour {

    public Transform worldObject; //Other object's world transform

    public RectTransform UI_Element; //This element should be in directly under a RootCanvas for rotation and frame position to work properly

    private Transform cam;
    public RectTransform canvasRect;

    void Start()
    {
        cam = Camera.main.transform;
    }

    void Update()
    {
        if (!worldObject)
        {
            return;
        }
 
        // Get the rotation of the other object relative to north
        var angle = -Mathf.Atan2(worldObject.position.x - cam.position.x, worldObject.position.z - cam.position.z) * Mathf.Rad2Deg;
 
        // Correct that for the camera's rotation around the Y axis.
        angle += cam.eulerAngles.y;
 
        // Set the rotation of the frame
        UI_Element.eulerAngles = new Vector3(0, 0, angle);
    }
}
