/*
 * Implements ICZShare by only logging what would be shared; the byte overload logs the image
 * length, or "null" when no array is given.
 */
using System;
using UnityEngine;

namespace GarsaVel
{
	public class CZShareEditor : ICZShare
	{
		public void Share( string text, string image, string url )
		{
			Debug.Log( String.Format( "Share text: {0} image from path: {1} and url: {2}", text, image, url ) );
		}

		public void Share( string text, byte[] image, string url )
		{
			Debug.Log( String.Format( "Share text: {0}, image from {1} bytes, url={2}", text, (null != image ? image.Length.ToString() : "null"), url ) );
		}
	}
}
