/*
 * Hides its own GameObject as soon as it starts. ResetAchievements_Now does nothing, and OnReset
 * only logs the flag it is given.
 */
using UnityEngine;

public class ResetAchievements : MonoBehaviour {

    void Start () {
        this.gameObject.SetActive(false);
    }
    
    public void ResetAchievements_Now()
    {
    }

    private void OnReset(bool b)
    {
        Debug.Log("Achievements reset" + (b ? "true" : "false"));
    }
}
