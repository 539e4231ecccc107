// Stand-in for Unity's Social API: a local platform with no service, replaceable through Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		internal static void Reset()
		{
			Active = new LocalPlatform();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	/// <summary>
	/// No service: authentication always answers false.
	/// </summary>
	class LocalPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}
	}
}
