using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace GarsaVel
{
	/// <summary>
	/// Share contents to installed applications via native system dialog
	/// </summary>
	public static class CZShare
	{
		/// <summary>
		/// Path to share image. file always saves to the app's persistent data path.
		/// </summary>
		public const String SHARE_IMAGE_RELATIVE_PATH = "ShareImage.png";

		static CZShare()
		{
			_delegate = new CZShareAndroid();
			#if UNITY_IPHONE
			_delegate = new CZShareEditor();
			#endif

			var go = new GameObject( "CZShare" );
			_behaviour = go.AddComponent<CZShareMonoBehaviour>();
		}

		private static ICZShare _delegate;
		private static CZShareMonoBehaviour _behaviour;

		private static String ShareImagePath
		{
			get { return Path.Combine( Application.persistentDataPath, SHARE_IMAGE_RELATIVE_PATH ); }
		}

		/// <summary>
		/// Shares text
		/// </summary>
		/// <param name="text">Text.</param>
		public static void ShareText( string text )
		{
			Share( text, null, null );
		}

		private static void ShareLastTempImage()
		{
			if (File.Exists( ShareImagePath )) {
				ShareImage( ShareImagePath );
			}
		}

		public static void ShareImage( byte[] image )
		{
			ShareWithBytes( null, image, null );
		}

		/// <summary>
		/// Shares image
		/// </summary>
		/// <param name="relativeImagePath">Image path.</param>
		public static void ShareImage( String relativeImagePath )
		{
			Share( null, relativeImagePath, null );
		}

		/// <summary>
		/// Creates screenshot in an temp folder and pass it to Share once it is written. The old
		/// file is deleted first, as the screenshot is written later, after the frame ends.
		/// </summary>
		public static void TakeScreenshotAndShare()
		{
			File.Delete( ShareImagePath );
			Application.CaptureScreenshot( SHARE_IMAGE_RELATIVE_PATH );
			_behaviour.StartCoroutine( ShareWhenWritten() );
		}

		private static IEnumerator ShareWhenWritten()
		{
			while (!File.Exists( ShareImagePath )) {
				yield return null;
			}
			ShareLastTempImage();
		}

		/// <summary>
		/// Shares URL
		/// </summary>
		/// <param name="url">URL.</param>
		public static void ShareUrl( String url )
		{
			Share( null, null, url );
		}

		public static void Share( string text, string image, string url )
		{
			if (null != _delegate) {
				_delegate.Share( text, image, url );
			}
		}

		public static void ShareWithBytes( string text, byte[] image, string url )
		{
			if (null != _delegate) {
				_delegate.Share( text, image, url );
			}
		}
	}
}
