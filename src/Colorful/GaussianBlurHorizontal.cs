/*
 * Blurs an image along the horizontal axis only, by overriding the base blur's one-pass and
 * multi-pass routes. Both routes set the shader's `_Direction` to one texel of the downscaled
 * width in x and zero in y, then blit through the shared `Material`. The multi-pass route bounces
 * the image between two temporary buffers and releases them before it returns.
 */
using Colorful;
using UnityEngine;

namespace Colorful
{
    public class GaussianBlurHorizontal : GaussianBlur
    {

        protected override void OnePassBlur(RenderTexture source, RenderTexture destination)
        {
            // The step is one texel at the downscaled width. For example, a source 1920 wide with
            // `Downscaling` 2 gives a width of 960 and a step of 1/960.
            int width = Mathf.FloorToInt(source.width / this.Downscaling);
            int height = Mathf.FloorToInt(source.height / this.Downscaling);

            Material.SetVector("_Direction", new Vector2(1.0f/width, 0.0f));
			Graphics.Blit(source, destination, Material);
        }

        protected override void MultiPassBlur(RenderTexture source, RenderTexture destination)
        {
            int width = Mathf.FloorToInt(source.width / this.Downscaling);
            int height = Mathf.FloorToInt(source.height / this.Downscaling);

            Vector2 res = new Vector2(1.0f / width, 0.0f);

            // Both buffers are at the downscaled size, so the first blit downsamples as well as
            // blurs.
            RenderTexture buffer01 = RenderTexture.GetTemporary(width, height, 0, source.format);
            RenderTexture buffer02 = RenderTexture.GetTemporary(width, height, 0, source.format);

            Material.SetVector("_Direction", res);
            Graphics.Blit(source, buffer01, Material);

            // Render the horizontal passes
            bool oddEven = true;
            for (int i = 1; i < this.Passes; i++)
            {
                Material.SetVector("_Direction", res);
                if (oddEven)
                {
                    Graphics.Blit(buffer01, buffer02, Material);
                }
                else
                {
                    Graphics.Blit(buffer02, buffer01, Material);
                }

                oddEven = !oddEven;
            }

            if (oddEven)
            {
                // This final copy has no material, so it only upsamples to the destination and
                // adds no blur pass.
                Graphics.Blit(buffer01, destination);
            }
            else
            {
                Graphics.Blit(buffer02, destination);
            }

            // Temporaries are taken on every call, so they must be released here, or they build up
            // in the pool.
            RenderTexture.ReleaseTemporary(buffer01);
            RenderTexture.ReleaseTemporary(buffer02);
        }
    }
}
