namespace SocialServices
{
	/// <summary>
	/// The game's achievements; each platform maps them to its own IDs (IAchievementHash).
	/// </summary>
	public enum AchievementName
	{
		Total_Distance_10000,
		Total_Distance_50000,
		Total_Distance_200000,
		Distance_500,
		Distance_900,
		Distance_1500,
		Total_Cubes_Broken_5000,
		Total_Cubes_Broken_10000,
		Total_Cubes_Broken_20000,
		Total_Shoot_Used_1000,
		Total_Coin_Picked_Up_1000,
		Total_Shield_Picked_Up_500,
		Total_Round_Played_1000,
		Total_Round_Played_10000,
		Shop_First_Hero_Bought,
		Shop_Half_Heroes_Bought
	}
}
