// Stand-in for the Colorful image-effects asset's Gaussian blur, a camera image effect. There is no
// renderer, so it never renders an image: it keeps only the members that the game's subclass
// (GaussianBlurHorizontal) uses and overrides.
using UnityEngine;

namespace Colorful
{
	public class GaussianBlur : MonoBehaviour
	{
		public int Passes = 1;
		public float Downscaling = 1f;

		public Material Material { get; } = new Material((Shader)null);

		protected virtual void OnePassBlur(RenderTexture source, RenderTexture destination)
		{
		}

		protected virtual void MultiPassBlur(RenderTexture source, RenderTexture destination)
		{
		}
	}
}
