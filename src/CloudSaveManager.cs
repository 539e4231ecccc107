/*
 * Unity component that forwards cloud save calls to an Android saved-game backend. Load, Save and
 * Delete do nothing until Initialize has created that backend.
 */
using UnityEngine;

public class CloudSaveManager : MonoBehaviour 
{
	private PlatformCloudSaveManager platformCloudSaveManager;

	public void Initialize(PlatformCloudSaveManager.SaveGameLoaded saveGameLoadedAction)
	{
			// Calling Initialize again replaces the backend along with its loaded callback.
			platformCloudSaveManager = new AndroidCloudSaveManager(saveGameLoadedAction);
	}

	public void Load()
	{
		if (platformCloudSaveManager == null)
			return;

		platformCloudSaveManager.Load();
	}

	public void Save(byte[] data)
	{
		if (platformCloudSaveManager == null)
			return;

		platformCloudSaveManager.Save(data);
	}

	public void Delete()
	{
		if (platformCloudSaveManager == null)
			return;

		platformCloudSaveManager.Delete();
	}
}
