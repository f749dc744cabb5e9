namespace SocialServices
{
	/// <summary>
	/// Maps the game's achievements to a platform's achievement IDs.
	/// </summary>
	public interface IAchievementHash
	{
		string GetAchievementID (AchievementName name);
	}
}
