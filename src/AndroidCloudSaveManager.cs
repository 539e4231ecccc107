/*
 * Keeps one binary save in Google Play Games saved games under a fixed file name. Load, Save and
 * Delete each set mode flags and then go through OpenSaveGame. Once the file is open, with
 * conflicts resolved by longest playtime, SaveGameOpened commits, deletes or reads according to
 * those flags. A successful read that returns data is handed to the callback stored by the base
 * class. Save and Delete need SocialController to report a login, while Load does not check.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class AndroidCloudSaveManager : PlatformCloudSaveManager
{
	private const string FILE_NAME = "missiles_save";

	/// <summary>
	/// SaveGameOpened tests saving before deleting, so saving wins when both flags are set.
	/// </summary>
	private bool saving;
	private bool deleting;
	private byte[] dataToSave;

	public AndroidCloudSaveManager(SaveGameLoaded saveGameLoadedAction) : base(saveGameLoadedAction)
	{

	}

	public override void Load()
	{
		// Clearing both flags makes the opened file be read.
		saving = false;
		deleting = false;
		OpenSaveGame();
	}

	public override void Save(byte[] data)
	{
		if (!SocialController.instance.LoggedIn)
		{
			Debug.Log("Cloud save: Not logged in!");
			return;
		}

		saving = true;
		dataToSave = data;
		OpenSaveGame();
	}

	public override void Delete()
	{
		if (!SocialController.instance.LoggedIn)
		{
			Debug.Log("Cloud save: Not logged in!");
			return;
		}

		// Saving is cleared because it would otherwise take precedence over the delete.
		saving = false;
		deleting = true;
		OpenSaveGame();
	}

	private void OpenSaveGame()
	{
		// Each open keeps the flags and data of its own call, so a later call made before the
		// callback does not change what this one does.
		bool saving = this.saving, deleting = this.deleting;
		byte[] data = dataToSave;
		Platform.SavedGame.OpenWithAutomaticConflictResolution(FILE_NAME, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, metadata) =>
		{
			this.saving = saving;
			this.deleting = deleting;
			dataToSave = data;
			SaveGameOpened(status, metadata);
		});
	}

	private void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		// On failure nothing else happens and no callback runs, so the caller gets no data.
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error opening cloud save: " + status);
			return;
		}

		if (saving)
		{
			// No fields are set on the builder; only the data bytes are committed.
			SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
			SavedGameMetadataUpdate updatedMetadata = builder.Build();

			Platform.SavedGame.CommitUpdate(metadata, updatedMetadata, dataToSave, SaveGameWritten);
		}
		else if (deleting)
		{
			// The delete has no completion callback, so its outcome is neither logged nor
			// reported.
			Platform.SavedGame.Delete(metadata);
		}
		else
		{
			Platform.SavedGame.ReadBinaryData(metadata, SaveGameDataLoaded);
		}
	}

	private void SaveGameWritten(SavedGameRequestStatus status, ISavedGameMetadata metadata)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error saving game to cloud: " + status);
		}
		else
		{
			Debug.Log("Saved: " + metadata.Description);
		}
	}

	private void SaveGameDataLoaded(SavedGameRequestStatus status, byte[] data)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.LogWarning("Error reading cloud save: " + status);
			return;
		}

		// A successful read with no data is logged and the loaded callback is not called.
		if (data == null)
		{
			Debug.Log("No cloud save data");
			return;
		}

		saveGameLoadedAction(data);
	}

	/// <summary>
	/// The explicit cast throws if Social.Active is not a PlayGamesPlatform, so Play Games must be
	/// the active platform before any open.
	/// </summary>
	private PlayGamesPlatform Platform { get { return (PlayGamesPlatform)Social.Active; } }
}
