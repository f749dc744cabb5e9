/*
 * Implements ICZShare by opening the native share intent through Prime31 Etcetera. A byte image is
 * first written to ShareImage.png under the persistent data path, overwriting any earlier file.
 */
using System.IO;
using UnityEngine;
using GarsaVel;

public class CZShareAndroid : ICZShare
{
	public void Share( string text, string pathToImage, string url )
	{
		Prime31.EtceteraAndroid.shareWithNativeShareIntent( text, "Mad Aces", text, pathToImage );
	}

	public void Share( string text, byte[] image, string url )
	{
		var path = Application.persistentDataPath + "/ShareImage.png";
		File.WriteAllBytes( path, image );
		Prime31.EtceteraAndroid.shareWithNativeShareIntent( text, "Mad Aces", text, path );
	}
}
