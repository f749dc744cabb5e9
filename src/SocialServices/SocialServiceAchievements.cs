/*
 * Defines one class per achievement; each class turns per-attempt and lifetime stats into a
 * completion percentage. The base class holds the IAchievement and IAchievementDescription fields,
 * FillInfo copies service data into them, and Name ties each subclass to an AchievementName that
 * the binder maps to a service ID. After each hero death, SocialServiceBinder calls
 * CalculateProgress with the latest attempt and the running totals, then reports the result. In a
 * tiered chain, a later tier reports 0 until the earlier tier's target is met, so at most one tier
 * in the chain is partly complete.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SocialServices
{
	public class SocialServiceAchievement : IAchievementDescription, IAchievement
	{
		/// <summary>
		/// Used by every subclass; all properties stay at their defaults until FillInfo runs or the
		/// binder sets progress.
		/// </summary>
		protected SocialServiceAchievement ()
		{
			
		}

		protected SocialServiceAchievement (string id, double percentCompleted, bool completed, bool hidden, DateTime lastReportedDate,
		                                     string title, Texture2D image, string achievedDescription, string unachievedDescription, int points)
		{
			this.id = id;
			this.percentCompleted = percentCompleted;
			this.completed = completed;
			this.hidden = hidden;
			this.lastReportedDate = lastReportedDate;
			this.title = title;
			this.image = image;
			this.achievedDescription = achievedDescription;
			this.unachievedDescription = unachievedDescription;
			this.points = points;
		}

		/// <summary>
		/// Copies every field, including the image reference.
		/// </summary>
		public SocialServiceAchievement (SocialServiceAchievement o)
			: this (o.id, o.percentCompleted, o.completed, o.hidden, o.lastReportedDate,
			        o.title, o.image, o.achievedDescription, o.unachievedDescription, o.points)
		{
			
		}

		/// <summary>
		/// Subclasses override this; a plain SocialServiceAchievement reports itself as
		/// Total_Distance_10000.
		/// </summary>
		public virtual AchievementName Name { 
			get {
				return AchievementName.Total_Distance_10000;
			}
		}

		#region Public

		/// <summary>
		/// The base formula treats any call as fully complete.
		/// </summary>
		public virtual double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			return 100d;
		}

		#endregion

		#region Protected

		/// <summary>
		/// A value at or above max gives max, and a value at or below min gives min. Example: 150
		/// becomes 100. NaN fails both comparisons and passes through unchanged.
		/// </summary>
		protected double Clamp (double value, double min, double max)
		{
			return value >= max ? max : (value <= min ? min : value);
		}

		protected double Clamp (double value)
		{
			// The float bounds widen to doubles, so the result is kept between 0 and 100.
			return Clamp (value, 0f, 100f);
		}

		#endregion

		/// <summary>
		/// The binder overload used here always sends 100, so this marks the achievement complete
		/// whatever percentCompleted holds.
		/// </summary>
		public void ReportProgress (Action<bool> callback)
		{
			SocialServiceBinder.Instance.ReportAchievementProgress (Name, callback);
		}

		#region Properties

		public string id { get; set; }

		public double percentCompleted { get; set; }

		public bool completed { get; set; }

		/// <summary>
		/// These properties are set only by the constructor or by FillInfo.
		/// </summary>
		public bool hidden { get; private set; }

		public DateTime lastReportedDate { get; private set; }

		public string title { get; private set; }

		public Texture2D image { get; private set; }

		public string achievedDescription { get; private set; }

		public string unachievedDescription { get; private set; }

		public int points { get; private set; }

		#endregion

		#region IAchievement implementation

		/// <summary>
		/// Copies the progress state only. Both FillInfo overloads write id and hidden, so
		/// whichever runs last decides those two values.
		/// </summary>
		public void FillInfo (IAchievement achievement)
		{
			id = achievement.id;
			percentCompleted = achievement.percentCompleted;
			completed = achievement.completed;
			hidden = achievement.hidden;
			lastReportedDate = achievement.lastReportedDate;
		}

		#endregion

		#region IAchievementDescription implementation

		public void FillInfo (IAchievementDescription achievement)
		{
			title = achievement.title;
			image = achievement.image;
			achievedDescription = achievement.achievedDescription;
			unachievedDescription = achievement.unachievedDescription;
			points = achievement.points;
			hidden = achievement.hidden;
			id = achievement.id;
		}

		#endregion

		public override string ToString ()
		{
			return string.Format ("[SocialServiceAchievement: Name={0}, id={1}, percentCompleted={2}, completed={3}, hidden={4}, lastReportedDate={5}, title={6}, achievedDescription={7}, unachievedDescription={8}, points={9}]", Name, id, percentCompleted, completed, hidden, lastReportedDate, title, achievedDescription, unachievedDescription, points);
		}
	}

	/// <summary>
	/// For these achievements, progress comes from shop events handled in the binder, not from
	/// attempt stats, so the stat-based formula returns 0.
	/// </summary>
	public abstract class ShopSocialServiceAchievement : SocialServiceAchievement
	{
		protected ShopSocialServiceAchievement ()
		{
		}

		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			return 0d;
		}
	}

	public class ShopFirstHeroBought : ShopSocialServiceAchievement
	{
		public ShopFirstHeroBought ()
		{
		}

		public override AchievementName Name {
			get {
				return  AchievementName.Shop_First_Hero_Bought;
			}
		}
	}

	public class ShopHalfHeroesBought : ShopSocialServiceAchievement
	{
		public ShopHalfHeroesBought ()
		{
		}

		public override AchievementName Name {
			get {
				return AchievementName.Shop_Half_Heroes_Bought;
			}
		}
	}

	public abstract class Distance : SocialServiceAchievement
	{
		public abstract uint TargetDistance { get; }

		protected Distance ()
			:base()
		{
		}

		/// <summary>
		/// Uses only the distance of the current attempt, cut down to an int first. Example: 450.7
		/// becomes 450, and 450 / 500 * 100 = 90.
		/// </summary>
		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			return Clamp ((double)(int)current.Distance / TargetDistance * 100d);
		}
	}

	public class Distance500 : Distance
	{
		public Distance500 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 500;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Distance_500;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			return Clamp ((double)(int)current.Distance / TargetDistance * 100d);
		}
	}

	public class Distance900 : Distance
	{
		public Distance900 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 900;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Distance_900;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// Below 500 this returns 0; from 500 on it uses the base formula. Example: 700 gives
			// 700 / 900 * 100 ≈ 77.8. A new Distance500 is created on each call only to read its
			// target.
			if ((int)current.Distance < new Distance500 ().TargetDistance) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public class Distance1500 : Distance
	{
		public Distance1500 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 1500;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Distance_1500;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// This tier is gated at 900. Example: 1200 gives 1200 / 1500 * 100 = 80.
			if ((int)current.Distance < new Distance900 ().TargetDistance) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public abstract class TotalDistance : SocialServiceAchievement
	{
		public abstract uint TargetDistance { get; }

		protected TotalDistance ()
			:base()
		{
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// Uses the lifetime distance from the totals, not the current run. Example: 2500 gives
			// 25 for the 10000 tier.
			return Clamp ((double)(int)total.Distance / TargetDistance * 100d);
		}
	}

	public class TotalDistance10000 : TotalDistance
	{
		public TotalDistance10000 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 10000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Distance_10000;
			}
		}
	}

	public class TotalDistance50000 : TotalDistance
	{
		public TotalDistance50000 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 50000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Distance_50000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// This tier is gated at 10000 total. Example: 25000 gives 25000 / 50000 * 100 = 50.
			if ((int)total.Distance < new TotalDistance10000 ().TargetDistance) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public class TotalDistance200000 : TotalDistance
	{
		public TotalDistance200000 ()
		{
		}

		public override uint TargetDistance {
			get {
				return 200000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Distance_200000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// This tier is gated at 50000 total. Example: 100000 gives 50.
			if ((int)total.Distance < new TotalDistance50000 ().TargetDistance) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public abstract class TotalCubesBroken : SocialServiceAchievement
	{
		public abstract uint TargetCubes { get; }

		protected TotalCubesBroken ()
		{
		}

		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			// The lifetime cube count is used with no int cast. Example: 2500 / 5000 * 100 = 50.
			return Clamp ((double)total.CubesDestroyed / TargetCubes * 100d);
		}
	}

	public class TotalCubesBroken5000 : TotalCubesBroken
	{
		public TotalCubesBroken5000 ()
		{
		}

		public override uint TargetCubes {
			get {
				return 5000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Cubes_Broken_5000;
			}
		}
	}

	public class TotalCubesBroken10000 : TotalCubesBroken
	{
		public TotalCubesBroken10000 ()
		{
		}

		public override uint TargetCubes {
			get {
				return 10000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Cubes_Broken_10000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// Stays at 0 until the 5000-cube tier is reached. Example: 7500 gives 75.
			if (total.CubesDestroyed < new TotalCubesBroken5000 ().TargetCubes) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public class TotalCubesBroken20000 : TotalCubesBroken
	{
		public TotalCubesBroken20000 ()
		{
		}

		public override uint TargetCubes {
			get {
				return 20000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Cubes_Broken_20000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// Stays at 0 until 10000 cubes. Example: 15000 gives 75.
			if (total.CubesDestroyed < new TotalCubesBroken10000 ().TargetCubes) {
				return 0;
			} else {
				return base.CalculateProgress (current, total);
			}
		}
	}

	public abstract class TotalRoundPlayed : SocialServiceAchievement
	{
		public abstract uint TargetRounds { get; }

		protected TotalRoundPlayed ()
		{
		}

		/// <summary>
		/// Ignores both stat arguments and instead counts the attempts stored across all sessions
		/// in StatisticDataFile. Example: 250 rounds gives 25 for the 1000 tier.
		/// </summary>
		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			int totalRound = SimpleSingelton<StatisticDataFile>.Instance.TotalGamesCount;
			return Clamp ((double)totalRound / TargetRounds * 100d);
		}
	}

	public class TotalRoundPlayed1000 : TotalRoundPlayed
	{
		public TotalRoundPlayed1000 ()
		{
		}

		public override uint TargetRounds {
			get {
				return 1000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Round_Played_1000;
			}
		}
	}

	public class TotalRoundPlayed10000 : TotalRoundPlayed
	{
		public TotalRoundPlayed10000 ()
		{
		}

		public override uint TargetRounds {
			get {
				return 10000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Round_Played_10000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo current, AttemptStatInfo total)
		{
			// Below 1000 stored rounds this returns 0; otherwise it uses the base formula.
			// Example: 2500 gives 25.
			return !(SimpleSingelton<StatisticDataFile>.Instance.TotalGamesCount >= new TotalRoundPlayed1000 ().TargetRounds) ? 0 : base.CalculateProgress (current, total);
		}
	}

	public class TotalShootsUsed1000 : SocialServiceAchievement
	{
		public TotalShootsUsed1000 ()
		{
		}

		public uint TargetShoots {
			get  {
				return 1000;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Shoot_Used_1000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			// Lifetime shots fired. Example: 400 gives 40.
			return Clamp ((double)total.Fired / TargetShoots * 100d);
		}
	}

	public class TotalCoinsPickedUp1000 : SocialServiceAchievement
	{
		public TotalCoinsPickedUp1000 ()
		{
		}

		public uint TargetCoins {
			get {
				return 1000;
			}
		}

		public override AchievementName Name {
			get {
				return  AchievementName.Total_Coin_Picked_Up_1000;
			}
		}

		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			// Lifetime coins, truncated to an int before dividing. Example: 320 gives 32.
			return Clamp ((double)(int)total.Coin / TargetCoins * 100d);
		}
	}

	public class TotalShieldsPickedUp500 : SocialServiceAchievement
	{
		public TotalShieldsPickedUp500 ()
		{
		}

		public uint TargetShields {
			get {
				return 500;
			}
		}

		public override AchievementName Name {
			get {
				return AchievementName.Total_Shield_Picked_Up_500;
			}
		}

		public override double CalculateProgress (AttemptStatInfo stat, AttemptStatInfo total)
		{
			// Lifetime shields. Example: 125 / 500 * 100 = 25.
			return Clamp ((double)total.Shield / TargetShields * 100d);
		}
	}
}
