/*
 * Shows only the camera button for the mode after the current one.
 */
using UnityEngine;

public class CamControllerUI : MonoBehaviour
{
    public CameraButton[] cameraModes;

    int camIndex;
    int currentCam;

    /// <summary>
    /// Example: with three buttons and camType matching index 2, the index wraps to 0 and button 0
    /// is shown. If nothing matches, the previous camIndex is advanced instead.
    /// </summary>
    public void SwitchCamera(CarPlayer.CamPos camType)
    {
        //deactivate all
        for (int i = 0; i < cameraModes.Length; i++)
        {
            cameraModes[i].gameObject.SetActive(false);
            //if the index matchs the camera position
            if (cameraModes[i].camType == camType)
                camIndex = i;
        }
        //if not last
        if (camIndex + 1 < cameraModes.Length)
            camIndex = camIndex + 1;
        else
            camIndex = 0;

        cameraModes[camIndex].gameObject.SetActive(true);
    }
}
