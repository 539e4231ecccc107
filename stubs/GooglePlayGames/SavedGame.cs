// Stand-in for the Google Play Games plug-in's saved games API: a plain, offline stand-in keeping snapshots in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged
	}

	public enum SavedGameRequestStatus
	{
		Success = 1,
		TimeoutError = -1,
		InternalError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string Description { get; }
		bool IsOpen { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public struct Builder
		{
			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void Delete(ISavedGameMetadata metadata);
	}

	/// <summary>
	/// Snapshots by file name; a snapshot opened but never written holds null. All callbacks are
	/// synchronous.
	/// </summary>
	internal class InMemorySavedGameClient : ISavedGameClient
	{
		private readonly ILocalUser user;
		private readonly Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();

		public InMemorySavedGameClient(ILocalUser user)
		{
			this.user = user;
		}

		/// <summary>
		/// source and resolutionStrategy are ignored here, since each name has one in-memory copy
		/// with nothing to fetch or merge, unlike the Play Games plug-in, which reads by the given
		/// DataSource and resolves conflicts by the chosen strategy.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			if (!user.authenticated) {
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (!snapshots.ContainsKey(filename)) {
				snapshots[filename] = null;
			}
			completedCallback(SavedGameRequestStatus.Success, MetadataOf(filename, true));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			// updateForMetadata is ignored, so the description is always rebuilt from the name and
			// byte count, whereas the Play Games plug-in applies the update's description and
			// played time.
			snapshots[metadata.Filename] = (byte[])updatedBinaryData.Clone();
			callback(SavedGameRequestStatus.Success, MetadataOf(metadata.Filename, false));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			byte[] data;
			snapshots.TryGetValue(metadata.Filename, out data);
			completedCallback(SavedGameRequestStatus.Success, data == null ? null : (byte[])data.Clone());
		}

		public void Delete(ISavedGameMetadata metadata)
		{
			snapshots.Remove(metadata.Filename);
		}

		private SavedGameMetadata MetadataOf(string filename, bool isOpen)
		{
			byte[] data;
			snapshots.TryGetValue(filename, out data);
			return new SavedGameMetadata(filename, filename + ", " + (data == null ? 0 : data.Length) + " bytes", isOpen);
		}
	}

	internal class SavedGameMetadata : ISavedGameMetadata
	{
		public string Filename { get; private set; }
		public string Description { get; private set; }
		public bool IsOpen { get; private set; }

		public SavedGameMetadata(string filename, string description, bool isOpen)
		{
			Filename = filename;
			Description = description;
			IsOpen = isOpen;
		}
	}
}
