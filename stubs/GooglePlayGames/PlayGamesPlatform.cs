// Stand-in for the Google Play Games plug-in's social platform: a plain, offline stand-in whose sign-in always succeeds.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	/// <summary>
	/// The single instance, with its local user and in-memory snapshots, is dropped on
	/// Engine.Unloaded.
	/// </summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform instance;

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly ISavedGameClient savedGame;

		static PlayGamesPlatform()
		{
			Engine.Unloaded += () => instance = null;
		}

		private PlayGamesPlatform()
		{
			savedGame = new InMemorySavedGameClient(user);
		}

		public static PlayGamesPlatform Instance
		{
			get {
				if (instance == null) {
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		/// <summary>
		/// Makes the instance Social.Active and returns it.
		/// </summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public ISavedGameClient SavedGame
		{
			get { return savedGame; }
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		private bool isAuthenticated;

		internal PlayGamesLocalUser()
		{
		}

		/// <summary>
		/// Always succeeds.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			isAuthenticated = true;
			callback(true);
		}

		public bool authenticated
		{
			get { return isAuthenticated; }
		}
	}
}
