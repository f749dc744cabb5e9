/*
 * A serializable statistics record: a list of sessions holding attempts, a running total, device
 * details and two lottery counters. The constructor and InitData reset everything and capture the
 * current device through SystemInfo. CreateSession appends a new session, and
 * AddInfoToCurrentSession adds to the last one, so at least one session must exist first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StatData : IData
{
	[SerializeField]
	private List<SessionStatInfo> _sessions;
	[SerializeField]
	private DeviceInfo _device;
	[SerializeField]
	private AttemptStatInfo _totalAttempts;

	[SerializeField]
	private int _lotterySpinCount;
	[SerializeField]
	private int _lotteryBadTrySequence;

	public StatData ()
	{
		InitData ();
	}

	public void AddInfoToCurrentSession (AttemptStatInfo info)
	{
		// With no sessions the index is -1, which throws; CreateSession must run before this.
		var lastSession = _sessions [_sessions.Count - 1];
		lastSession.AddInfo (info);

		// AttemptStatInfo's + operator accumulates the lifetime total, which grows separately from
		// the session list.
		_totalAttempts += info;
	}

	#region Properties

	public DeviceInfo DeviceInfo {
		get {
			return _device;
		}
	}

	public int LotterySpinCount {
		get {
			return _lotterySpinCount;
		}
		set {
			_lotterySpinCount = value;
		}
	}

	public int LotteryBadTrySequence {
		get {
			return _lotteryBadTrySequence;
		}
		set {
			_lotteryBadTrySequence = value;
		}
	}

	public AttemptStatInfo TotalAttemtsInfo {
		get {
			return _totalAttempts;
		}
	}

	public int CountAttemptsInCurrentSession {
		get {
			// Returns 0 when there are no sessions, unlike AddInfoToCurrentSession, which needs at
			// least one.
			if (_sessions.Count == 0)
				return 0;

			var last = _sessions [_sessions.Count - 1];
			return last.Attempts.Count; 
		}
	}

	public int CountTotalAttempts {
		get {
			int result = 0;
			int count = _sessions.Count;
			// Recomputed on each call by summing attempts over every session;
			// StatisticDataFile.TotalGamesCount reads this.
			for (int i = 0; i < count; ++i) {
				result += _sessions [i].Attempts.Count;
			}
			return result;
		}
	}

	public List<SessionStatInfo> Sessions {
		get {
			return _sessions;
		}
	}

	#endregion

	#region IData implementation

	public void InitData ()
	{
		_totalAttempts = new AttemptStatInfo ();
		_lotterySpinCount = 0;
		_lotteryBadTrySequence = 0;

		_sessions = new List<SessionStatInfo> ();

		string model = SystemInfo.deviceModel;
		string os = SystemInfo.operatingSystem;

		_device = new DeviceInfo (Application.platform.ToString (), model, SystemInfo.graphicsDeviceName,
				SystemInfo.graphicsDeviceVendorID, 
				os, SystemInfo.processorType, SystemInfo.processorCount, SystemInfo.systemMemorySize,
				SystemInfo.graphicsMemorySize);
	}

	public void CreateSession ()
	{
		_sessions.Add (new SessionStatInfo ());
	}

	#endregion
}
