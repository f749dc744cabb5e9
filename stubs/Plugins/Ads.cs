// Stand-in for the game's ad plug-in (ADManager, MyAdsManager, AdsPlace) over a test ad network:
// a request fills on a later frame when the device is online and fails otherwise; a loaded ad is
// used up by showing it; a shown ad is watched to its end on a later frame, then its reward or
// done callback fires.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ads: requests, what is loaded, and showing rewarded videos.
/// </summary>
public static class ADManager
{
	/// <summary>The kinds of ad.</summary>
	public enum ADType
	{
		Interstitial,
		RewardedVideo
	}

	/// <summary>What a rewarded video pays.</summary>
	public enum RewardType
	{
		Coin,
		Boost
	}

	/// <summary>A request ended: the kind and whether an ad is now loaded.</summary>
	public static event Action<ADType, bool> AdRecieveRequestCompleted;

	/// <summary>A rewarded video was watched to its end: pay this reward.</summary>
	public static event Action<RewardType> RewardRequested;

	/// <summary>A rewarded video could not be shown.</summary>
	public static event Action AdDeclined;

	private static readonly HashSet<ADType> _loaded = new HashSet<ADType>();
	private static readonly HashSet<ADType> _requested = new HashSet<ADType>();

	/// <summary>Whether an ad of this kind is loaded.</summary>
	public static bool IsAdAvailable(ADType type)
	{
		return _loaded.Contains(type);
	}

	/// <summary>Asks the network for an ad; AdRecieveRequestCompleted tells the outcome on a later frame.</summary>
	public static void RequestAD(ADType type)
	{
		if (!_requested.Add(type))
		{
			return;
		}

		Debug.Log(string.Format("ADManager: {0} requested", type));
		TestAdNetwork.Later(() => FillRequest(type));
	}

	/// <summary>Requests an ad when none is loaded; true when it did (none was ready).</summary>
	public static bool RequestAdIfNeed(ADType type)
	{
		if (IsAdAvailable(type))
		{
			return false;
		}

		RequestAD(type);
		return true;
	}

	/// <summary>Shows the loaded rewarded video: RewardRequested once watched, AdDeclined when none is loaded.</summary>
	public static void ShowAD(RewardType reward)
	{
		Show(ADType.RewardedVideo, watched =>
		{
			if (watched)
			{
				if (RewardRequested != null)
				{
					RewardRequested(reward);
				}
			}
			else if (AdDeclined != null)
			{
				AdDeclined();
			}
		});
	}

	/// <summary>Shows the loaded ad of this kind, using it up; done gets true once it was watched, false at once when none is loaded.</summary>
	internal static void Show(ADType type, Action<bool> done)
	{
		if (!_loaded.Remove(type))
		{
			Debug.Log(string.Format("ADManager: no {0} loaded to show", type));
			done(false);
			return;
		}

		Debug.Log(string.Format("ADManager: showing {0}", type));
		TestAdNetwork.Later(() =>
		{
			Debug.Log(string.Format("ADManager: {0} watched to its end", type));
			done(true);
		});
	}

	private static void FillRequest(ADType type)
	{
		_requested.Remove(type);
		bool filled = Application.internetReachability != NetworkReachability.NotReachable;
		if (filled)
		{
			_loaded.Add(type);
		}

		Debug.Log(string.Format("ADManager: {0} request {1}", type, filled ? "filled" : "failed, offline"));
		if (AdRecieveRequestCompleted != null)
		{
			AdRecieveRequestCompleted(type, filled);
		}
	}
}

/// <summary>
/// Where in the game an ad is shown.
/// </summary>
public enum AdsPlace
{
	/// <summary>The rewarded place: the ad is a reward's price.</summary>
	Default = 0
}

/// <summary>
/// Shows an ad for a place, loading one first when none is loaded.
/// </summary>
public class MyAdsManager
{
	private static readonly MyAdsManager _instance = new MyAdsManager();

	/// <summary>The one manager.</summary>
	public static MyAdsManager Instance
	{
		get { return _instance; }
	}

	/// <summary>Shows the ad of this place.</summary>
	public void ShowAds(AdsPlace place, Action<bool> done = null)
	{
		ShowAds((int)place, done);
	}

	/// <summary>
	/// Shows an ad for the place: a rewarded video for AdsPlace.Default, an interstitial for any
	/// other. When none is loaded, one is requested and shown once it fills. Done gets whether the
	/// ad was watched.
	/// </summary>
	public void ShowAds(int place, Action<bool> done = null)
	{
		ADManager.ADType type = place == (int)AdsPlace.Default ? ADManager.ADType.RewardedVideo : ADManager.ADType.Interstitial;
		Action<bool> finished = watched =>
		{
			if (done != null)
			{
				done(watched);
			}
		};

		if (ADManager.IsAdAvailable(type))
		{
			ADManager.Show(type, finished);
			return;
		}

		Action<ADManager.ADType, bool> loaded = null;
		loaded = (loadedType, success) =>
		{
			if (loadedType != type)
			{
				return;
			}

			ADManager.AdRecieveRequestCompleted -= loaded;
			if (success)
			{
				ADManager.Show(type, finished);
			}
			else
			{
				finished(false);
			}
		};
		ADManager.AdRecieveRequestCompleted += loaded;
		ADManager.RequestAD(type);
	}
}

/// <summary>
/// The test ad network's clock: a helper object kept across scenes whose Update runs what was
/// queued on an earlier frame.
/// </summary>
internal sealed class TestAdNetwork : MonoBehaviour
{
	private static readonly List<KeyValuePair<int, Action>> _queued = new List<KeyValuePair<int, Action>>();
	private static TestAdNetwork _instance;

	/// <summary>Runs the action on a later frame.</summary>
	public static void Later(Action action)
	{
		if (_instance == null)
		{
			var go = new GameObject("TestAdNetwork");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<TestAdNetwork>();
		}

		_queued.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	private void Update()
	{
		var due = new List<Action>();
		for (int i = 0; i < _queued.Count; i++)
		{
			if (_queued[i].Key != Time.frameCount)
			{
				due.Add(_queued[i].Value);
				_queued.RemoveAt(i--);
			}
		}

		for (int i = 0; i < due.Count; i++)
		{
			due[i]();
		}
	}
}
