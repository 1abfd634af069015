/*
 * Exercises iCloud game saving. Start writes a string, an int and a float and saves them; Load
 * requests the stored data and logs the three values once loading completes.
 */
using UnityEngine;

using WelbeVel.iCloud;

public class TestScript : MonoBehaviour
{
    private void Start()
    {
        iCloudGameSaving.SetString("TestString", "Naam");
        iCloudGameSaving.SetInt("Nummer", 5);
        iCloudGameSaving.SetFloat("NummermetKommaGetal", 1.23f);

        iCloudGameSaving.SaveData();
    }

    public void Load()
    {
        iCloudGameSaving.LoadData();
        // Removing before adding keeps a single subscription however often Load is called.
        iCloudGameSaving.OnLoadedDataCompleted -= ShowData;
        iCloudGameSaving.OnLoadedDataCompleted += ShowData;
    }

    private void OnDestroy()
    {
        iCloudGameSaving.OnLoadedDataCompleted -= ShowData;
    }

    void ShowData()
    {
        Debug.Log("=================== Data Loaded ====================");
        Debug.Log("String" + iCloudGameSaving.GetString("TestString", "String"));
        Debug.Log("Int" + iCloudGameSaving.GetInt("Nummer", 0));
        Debug.Log("Float" + iCloudGameSaving.GetFloat("NummermetKommaGetal", 4.56f));
    }
}
