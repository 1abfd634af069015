/*
 * On start, asks once whether to restore save data when iCloud initialised and the
 * RestoreiCloudData flag is unset; either answer sets the flag, and yes reloads GameData and
 * LevelManager.
 */
using UnityEngine;
using WelbeVel;
using WelbeVel.iCloud;
using WelbeVel.Menus;

public class iCloudGetDataBack : MonoBehaviour
{
	void Start() 
	{
		if (iCloud.instance.initSucceeded && PlayerPrefs.GetInt("RestoreiCloudData") == 0)
		{
            MenuManager.instance.MessageBox("Do you want to restore your save data?", MessageType.Default, () =>
			{
				PlayerPrefs.SetInt("RestoreiCloudData", 1);
				GameData.instance.Load();
				LevelManager.instance.Load();
			}, () =>
			{
				PlayerPrefs.SetInt("RestoreiCloudData", 1);
			}
			);
		}
    }
}
