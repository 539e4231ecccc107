/*
 * Base for platform cloud save backends. Subclasses implement Load, Save and Delete and report
 * loaded bytes through the callback given to the constructor.
 */
using UnityEngine;

public abstract class PlatformCloudSaveManager
{
	public delegate byte[] ResolveSaveGameConflicts(byte[][] datas);

	public delegate void SaveGameLoaded(byte[] data);

	/// <summary>
	/// Subclasses call this with the bytes of a successful load.
	/// </summary>
	protected SaveGameLoaded saveGameLoadedAction;

	public PlatformCloudSaveManager(SaveGameLoaded saveGameLoadedAction)
	{
		this.saveGameLoadedAction = saveGameLoadedAction;
	}

	public abstract void Load();

	public abstract void Save(byte[] data);

	public abstract void Delete();
}
