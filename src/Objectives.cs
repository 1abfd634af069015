using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets objectives for the pouse menu
/// an example objectives could be waypoints
/// </summary>
public class Objectives : MonoBehaviour
{
    // array of objectives
    public Objective[] objectives;

    /// <summary>
    /// call this to set the objectives
    /// </summary>
    public void SetObjectives()
    {
        // return if gamemanager is null
        if (GameManager.instance == null)
        {
            return;
        }
        if (GameManager.instance.currentMissions == null)
        {
            return;
        }

        // activte/deactivate objectives and set the texts
        Mission.ParkSpotInfo[] parkSpots = GameManager.instance.currentMissions.parkSpotsInfo;
        for (int i = 0; i < objectives.Length; i++)
        {
            Objective objective = objectives[i];
            // if parkspot exsists activate parents
            if (i < parkSpots.Length)
            {
                // if parent exists activate object
                if (objective.parent != null)
                {
                    objective.parent.SetActive(true);
                }
                Mission.ParkSpotInfo parkspotInfo = parkSpots[i];
                // if parkspot is reached set time and colored star
                if (parkspotInfo.activated)
                {
                    // set text
                    objective.text.text = "ParkSpot " + i + ": " + TimerUI.FormatedTimeString(parkspotInfo.time);
                }
                // if parkspot is not reached set empty time and white star
                else
                {
                    // set text
                    objective.text.text = "ParkSpot " + i + ": --:--:--";
                }
                // set brocken star
                objective.star.gameObject.SetActive(parkspotInfo.activated);
            }
            // deasctivate missing parkspots
            else
            {
                if (objective.parent != null)
                {
                    objective.parent.SetActive(false);
                }
            }
        }
    }

    // class for one objective
    [System.Serializable]
    public class Objective
    {
        // parent of objective
        public GameObject parent;
        // empty star
        public Image star;
        // timer text
        public Text text;
    }
}
