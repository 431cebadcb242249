/*
 * Keeps one container across scenes and guards save data. On Awake, a stored version that differs
 * from the current one erases all data, and then the current version is written. On quit, the zone
 * and FirstPlay are reset, so level E's timeline plays again next run.
 */
using UnityEngine;

public class ManagerContainer : SingletonMonoBehaviour<ManagerContainer>
{
    public override void Awake()
    {
        base.Awake();
        if (ES3.Load(SaveKeyUtility.Version.ToString(), 0) == SaveKeyUtility.Version)
        {
            print("バージョン一致");
        }
        else
        {
            print("バージョン不一致");
            EraseData.StaticEraseDataAll();
        }
        ES3.Save(SaveKeyUtility.Version.ToString(), SaveKeyUtility.Version);
    }

    public void Start()
	{
		if (Instance == this)
		{
			DontDestroyOnLoad (gameObject);
			print ("ManagerContainer Start");
			return;
		}
		// Removes only this component, not its GameObject.
		Destroy (this);
		print ("ManagerContainer 被った");
	}

	void OnApplicationQuit ()
	{
        ES3.Save(SaveKeyUtility.CurrentZoneType, ZoneType.Other);
		ES3.Save (SaveKeyUtility.FirstPlay, true);
	}

}
