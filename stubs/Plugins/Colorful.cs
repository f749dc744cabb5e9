// Stand-in for the Colorful image-effects asset's Gaussian blur: a camera image effect that blurs
// through its shader's material, once at full size or over several passes at a downscaled size.
// Subclasses (GaussianBlurHorizontal) override the two blur routes.
using UnityEngine;

namespace Colorful
{
	/// <summary>
	/// A Gaussian blur image effect. The shader takes the step between samples in `_Direction`.
	/// </summary>
	public class GaussianBlur : MonoBehaviour
	{
		/// <summary>The blur shader.</summary>
		public Shader Shader;

		/// <summary>How many times the image is blurred.</summary>
		public int Passes = 1;

		/// <summary>How much smaller than the screen the multi-pass buffers are.</summary>
		public float Downscaling = 1f;

		private Material _material;

		/// <summary>The material made from Shader, or null when there is no shader.</summary>
		public Material Material
		{
			get
			{
				if (_material == null && Shader != null)
				{
					_material = new Material(Shader);
				}
				return _material;
			}
		}

		protected void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (Material == null)
			{
				Graphics.Blit(source, destination);
			}
			else if (Passes <= 1 && Downscaling <= 1f)
			{
				OnePassBlur(source, destination);
			}
			else
			{
				MultiPassBlur(source, destination);
			}
		}

		/// <summary>One horizontal and one vertical pass at full size.</summary>
		protected virtual void OnePassBlur(RenderTexture source, RenderTexture destination)
		{
			RenderTexture buffer = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);

			Material.SetVector("_Direction", new Vector4(1f / source.width, 0f, 0f, 0f));
			Graphics.Blit(source, buffer, Material);
			Material.SetVector("_Direction", new Vector4(0f, 1f / source.height, 0f, 0f));
			Graphics.Blit(buffer, destination, Material);

			RenderTexture.ReleaseTemporary(buffer);
		}

		/// <summary>Passes times a horizontal and a vertical pass, at the downscaled size.</summary>
		protected virtual void MultiPassBlur(RenderTexture source, RenderTexture destination)
		{
			int width = Mathf.FloorToInt(source.width / Downscaling);
			int height = Mathf.FloorToInt(source.height / Downscaling);
			RenderTexture buffer01 = RenderTexture.GetTemporary(width, height, 0, source.format);
			RenderTexture buffer02 = RenderTexture.GetTemporary(width, height, 0, source.format);

			Graphics.Blit(source, buffer01);
			for (int i = 0; i < Passes; i++)
			{
				Material.SetVector("_Direction", new Vector4(1f / width, 0f, 0f, 0f));
				Graphics.Blit(buffer01, buffer02, Material);
				Material.SetVector("_Direction", new Vector4(0f, 1f / height, 0f, 0f));
				Graphics.Blit(buffer02, buffer01, Material);
			}
			Graphics.Blit(buffer01, destination);

			RenderTexture.ReleaseTemporary(buffer01);
			RenderTexture.ReleaseTemporary(buffer02);
		}
	}
}
