/*
 * Turns the native screen recorder's callbacks into static C# events. Each public method raises
 * the matching event with a Will, Did or Error state, and any numeric code that arrives as a
 * string is first parsed into an ErrorCode or a bool. Subscribers attach through public events
 * whose accessors lock on the type. The raise methods only check the private delegate for null
 * before calling it. Because the delegates are static, every instance of the component feeds the
 * same subscribers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class CZReplayBinding : MonoBehaviour
	{
		/// <summary>
		/// Private backing delegates for the public events below; null means no subscriber, and
		/// each raise method checks for that before invoking.
		/// </summary>
		static event Action<EventState, ErrorCode> stopRecordingHandler;
		static event Action<EventState, ErrorCode> startRecordingHandler;
		static event Action<EventState> displayLastRecordHandler;
		static event Action<Boolean> changeAvailabilityHandler;
		static event Action<EventState, List<string>> dismissPreviewControllerHandler;

		/// <summary>
		/// Will comes only from the Will methods and Did only from the Did methods; Error comes
		/// only from the error methods, together with a parsed code.
		/// </summary>
		public enum EventState
		{
			Will,
			Did,
			Error,
		}

		/// <summary>
		/// Values the error strings are parsed into; Ok is always passed with the Will and Did
		/// states.
		/// </summary>
		public enum ErrorCode
		{
			Ok = 0,
			Unknown = -5800,
			UserDeclined = -5801,
			Disabled = -5802,
			FailedToStart = -5803,
			Failed = -5804,
			InsufficientStorage = -5805,
			Interrupted = -5806,
		}

		public static event Action<EventState, ErrorCode> StartRecording
		{
			// Synchronized on a static accessor locks on the type, so concurrent subscribe and
			// unsubscribe calls on any of these events don't drop handlers.
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add {
				startRecordingHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove {
				startRecordingHandler -= value;
			}
		}

		public static event Action<EventState, ErrorCode> StopRecording
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add {
				stopRecordingHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove {
				stopRecordingHandler -= value;
			}
		}

		public static event Action<EventState> DisplayLastRecord
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add {
				displayLastRecordHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove {
				displayLastRecordHandler -= value;
			}
		}

		public static event Action<Boolean> ChangeAvailability
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add {
				changeAvailabilityHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove {
				changeAvailabilityHandler -= value;
			}
		}

		public static event Action<EventState, List<string>> DismissPreviewController
		{
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			add {
				dismissPreviewControllerHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl( System.Runtime.CompilerServices.MethodImplOptions.Synchronized )]
			remove {
				dismissPreviewControllerHandler -= value;
			}
		}

		/// <summary>
		/// Converts a numeric string with a cast: "-5801" gives UserDeclined, and a number with no
		/// named member, such as "42", still passes through as (ErrorCode)42. Text that fails to
		/// parse, including null, gives Unknown.
		/// </summary>
		private ErrorCode ParseError( String error )
		{
			int result = 0;
			if (Int32.TryParse( error, out result )) {
				return (ErrorCode)result;
			} else {
				return ErrorCode.Unknown;
			}
		}

		public void WillStartRecording()
		{
			if (null != startRecordingHandler) {
				startRecordingHandler( EventState.Will, ErrorCode.Ok );
			}
		}

		public void DidStartRecording()
		{
			if (null != startRecordingHandler) {
				startRecordingHandler( EventState.Did, ErrorCode.Ok );
			}
		}

		public void StartRecordingErrorOccured( String error )
		{
			if (null != startRecordingHandler) {
				var code = ParseError( error );
				startRecordingHandler( EventState.Error, code );
			}
		}

		public void WillStopRecording()
		{
			if (null != stopRecordingHandler) {
				stopRecordingHandler( EventState.Will, ErrorCode.Ok );
			}
		}

		public void DidStopRecording()
		{
			if (null != stopRecordingHandler) {
				stopRecordingHandler( EventState.Did, ErrorCode.Ok );
			}
		}

		public void StopRecordingErrorOccured( String error )
		{
			if (null != stopRecordingHandler) {
				var code = ParseError( error );
				stopRecordingHandler( EventState.Error, code );
			}
		}

		/// <summary>
		/// Raises the same Error state on the stop event as StopRecordingErrorOccured, so stop
		/// subscribers can't tell these two callbacks apart.
		/// </summary>
		public void DidStopRecordingWithError( String error )
		{
			if (null != stopRecordingHandler) {
				var code = ParseError( error );
				stopRecordingHandler( EventState.Error, code );
			}
		}

		public void WillDisplayLastReplay()
		{
			if (null != displayLastRecordHandler) {
				displayLastRecordHandler( EventState.Will );
			}
		}

		public void DidDisplayLastReplay()
		{
			if (null != displayLastRecordHandler) {
				displayLastRecordHandler( EventState.Did );
			}
		}

		/// <summary>
		/// Only "1" maps to true; "0", "2" or unparsable text (which TryParse turns into 0) all
		/// give false. The string is parsed even when nobody is subscribed.
		/// </summary>
		public void ScreenRecorderDidChangeAvailability( String state )
		{
			int result = 0;
			Int32.TryParse( state, out result );
			if (null != changeAvailabilityHandler) {
				changeAvailabilityHandler( 1 == result );
			}
		}

		public void WillDismissPreviewController( string activities )
		{
			if (null != dismissPreviewControllerHandler) {
				dismissPreviewControllerHandler( EventState.Will, null );
			}
		}

		public void DidDismissPreviewController( string activities )
		{
			if (null != dismissPreviewControllerHandler) {
				dismissPreviewControllerHandler( EventState.Did, null );
			}
		}
	}
}
