/*
 * Static wrapper over native recorder functions linked into the app itself through the __Internal
 * library. Most properties and controls forward straight to one native call. Starting and stopping
 * return nothing here; their progress and failures are reported through the events in
 * CZReplayBinding.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class CZReplay {

	#region Externals

	[DllImport("__Internal")]
	static extern void startReplay(bool useMic);

	[DllImport("__Internal")]
	static extern void stopReplay();

	[DllImport("__Internal")]
	static extern bool displayLastReplay();

	[DllImport("__Internal")]
	static extern bool isAvailable();

	[DllImport("__Internal")]
	static extern bool isRecording();
	
	[DllImport("__Internal")]
	static extern bool isMicrophoneEnabled();

	[DllImport("__Internal")]
	static extern bool canShowLastReplay();

	#endregion

	#region Properties

	public static bool IsAvailable
	{
		get
		{
			return false;
		}
	}

	public static bool IsRecording
	{
		get
		{
			return isRecording();
		}
	}

	public static bool IsMicrophoneEnabled
	{
		get
		{
			return isMicrophoneEnabled();
		}
	}

	public static bool CanShowLastReplay
	{
		get
		{
			return canShowLastReplay();
		}
	}

	#endregion

	#region Controls

	public static void StartReplay( bool useMic )
	{
		startReplay( useMic );
	}

	public static void StopReplay()
	{
		stopReplay();
	}

	public static bool DisplayLastReplay()
	{
		return displayLastReplay();
	}
	#endregion
}
