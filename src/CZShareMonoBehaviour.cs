/*
 * Receives the share dialog's results and republishes them as static events; it lives on the
 * GameObject named CZShare that the CZShare static constructor creates. Both result methods raise
 * ActivityViewWasHided first and then the completed or declined event. Subscribers therefore
 * always see the dialog closing before the outcome. The event accessors lock on the type, as in
 * CZReplayBinding.
 */
using System;
using UnityEngine;

public class CZShareMonoBehaviour : MonoBehaviour
{
	static event Action activityViewWasHidedHandler;
	static event Action<String> activityWasCompletedHandler;
	static event Action<String> activityWasDeclinedHandler;

	public static event Action ActivityViewWasHided
	{
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		add {
			activityViewWasHidedHandler += value;
		}
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		remove {
			activityViewWasHidedHandler -= value;
		}
	}

	public static event Action<String> ActivityWasCompleted
	{
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		add {
			activityWasCompletedHandler += value;
		}
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		remove {
			activityWasCompletedHandler -= value;
		}
	}

	public static event Action<String> ActivityWasDeclined
	{
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		add {
			activityWasDeclinedHandler += value;
		}
		[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
		remove {
			activityWasDeclinedHandler -= value;
		}
	}

	private void activityWasCompleted( String activity )
	{
		SendActivityViewWasHidedEvent();
		if (null != activityWasCompletedHandler) {
			activityWasCompletedHandler( activity );
		}
	}

	/// <summary>
	/// The literal text "null" marks a dismissal with no chosen activity: the hidden event still
	/// fires, but the declined event is skipped. Any other string, such as an activity name,
	/// reaches the declined subscribers.
	/// </summary>
	private void activityWasNotCompleted( String activity )
	{
		SendActivityViewWasHidedEvent();
		if (activity != "null" && null != activityWasDeclinedHandler) {
			activityWasDeclinedHandler( activity );
		}
	}

	private void SendActivityViewWasHidedEvent()
	{
		if (null != activityViewWasHidedHandler) {
			activityViewWasHidedHandler();
		}
	}
}
