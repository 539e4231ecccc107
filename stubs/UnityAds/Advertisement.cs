// Stand-in for the Unity Ads SDK: a plain, offline stand-in; a show plays nothing and answers at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Ready once initialized with a non-empty id. Every show answers StandInResult.
	/// </summary>
	public static class Advertisement
	{
		/// <summary>
		/// Test hook: the result given to show callbacks (Finished unless set).
		/// </summary>
		public static ShowResult StandInResult = ShowResult.Finished;

		private static bool initialized;

		static Advertisement()
		{
			Engine.Unloaded += () => {
				StandInResult = ShowResult.Finished;
				initialized = false;
			};
		}

		public static void Initialize(string gameId)
		{
			initialized = !string.IsNullOrEmpty(gameId);
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId)
		{
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) {
				options.resultCallback(StandInResult);
			}
		}
	}
}
