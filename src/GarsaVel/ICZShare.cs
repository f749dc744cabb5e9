namespace GarsaVel
{
	/// <summary>
	/// A platform's native share, used by CZShare: text, an image and a URL, the image given either
	/// as a file path or as its bytes. Any of them may be null.
	/// </summary>
	public interface ICZShare
	{
		void Share( string text, string image, string url );

		void Share( string text, byte[] image, string url );
	}
}
