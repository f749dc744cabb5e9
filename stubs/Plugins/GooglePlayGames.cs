// Stand-in for the Google Play Games plug-in: the client configuration and the platform that, once
// activated, is what UnityEngine.Social talks to. Here the platform is the engine's local one: its
// user signs in on request, scores and achievement progress are kept in memory and logged.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// The settings the Play Games client starts with.
	/// </summary>
	public class PlayGamesClientConfiguration
	{
		/// <summary>
		/// Makes a configuration; with nothing set, the default one.
		/// </summary>
		public class Builder
		{
			/// <summary>The configuration with what was set.</summary>
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	/// <summary>
	/// The Play Games platform: initialized with a configuration, then activated as Social's
	/// platform.
	/// </summary>
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform _instance;

		private readonly ISocialPlatform _platform = new Local();

		private PlayGamesPlatform()
		{
		}

		/// <summary>Makes the platform with this configuration; call before Activate.</summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		/// <summary>Makes Social use this platform (initialized with the default configuration if it was not).</summary>
		public static PlayGamesPlatform Activate()
		{
			if (_instance == null)
			{
				InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
			}

			Social.Active = _instance._platform;
			Debug.Log("PlayGamesPlatform: activated as the social platform");
			return _instance;
		}
	}
}
