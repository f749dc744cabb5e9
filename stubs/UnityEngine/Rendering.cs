// Stand-in for the Unity engine's view side: Camera projection, renderers with main-camera visibility
// (OnBecameVisible/OnBecameInvisible), materials, lights, particles, trails, textures, sprites and Graphics.
// Nothing is drawn: there is no renderer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	/// <summary>
	/// A perspective (or orthographic) camera looking down its forward axis; the first one tagged MainCamera is main.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;

		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

		public float aspect => (float)Screen.width / Screen.height;

		private float HalfHeight(float depth) =>
			orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		/// <summary>
		/// Pixels from the bottom left corner; z is the depth along the camera's forward axis.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeight(local.z);
			if (halfHeight == 0f)
				return new Vector3(Screen.width / 2f, Screen.height / 2f, local.z);
			float halfWidth = halfHeight * aspect;
			return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeight(position.z);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * halfWidth, (position.y / Screen.height * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(orthographic ? near : transform.position, far - (orthographic ? near : transform.position));
		}

		/// <summary>
		/// Whether a box around the point with the given half size is at least partly in view.
		/// </summary>
		internal bool Sees(Vector3 center, Vector3 extents)
		{
			float reach = extents.magnitude;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (center - transform.position);
			if (local.z + reach < nearClipPlane || local.z - reach > farClipPlane)
				return false;
			float halfHeight = HalfHeight(Math.Max(local.z, nearClipPlane));
			return Math.Abs(local.x) <= halfHeight * aspect + reach && Math.Abs(local.y) <= halfHeight + reach;
		}
	}

	/// <summary>
	/// Something drawn. It is visible while the main camera sees its bounds; leaving the view after being
	/// in it sends OnBecameInvisible to its object, entering it OnBecameVisible.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] private Material[] _materials = new Material[0];
		[SerializeField] private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set => _enabled = value;
		}

		public bool isVisible { get; internal set; }

		public Material sharedMaterial
		{
			get => _materials.FirstOrDefault();
			set => sharedMaterials = new[] { value };
		}

		public Material[] sharedMaterials
		{
			get => _materials;
			set => _materials = value;
		}

		internal static void UpdateVisibility()
		{
			Camera camera = Camera.main;
			if (camera == null)
				return;
			foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
			{
				bool visible = r._enabled && camera.Sees(r.transform.position, r.transform.lossyScale * 0.5f);
				if (visible == r.isVisible)
					continue;
				r.isVisible = visible;
				r.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A trail behind a moving object; Clear drops what was drawn.
	/// </summary>
	public class TrailRenderer : Renderer
	{
		public float time = 5f;

		public void Clear()
		{
		}
	}

	public class Shader : Object
	{
	}

	/// <summary>
	/// Named shader values.
	/// </summary>
	public class Material : Object
	{
		[SerializeField] private Dictionary<string, object> _values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
		}

		public Color color
		{
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public Texture mainTexture
		{
			get => _values.TryGetValue("_MainTex", out object t) ? (Texture)t : null;
			set => _values["_MainTex"] = value;
		}

		public void SetColor(string name, Color value) => _values[name] = value;
		public Color GetColor(string name) => _values.TryGetValue(name, out object v) ? (Color)v : Color.white;
		public void SetVector(string name, Vector4 value) => _values[name] = value;
		public void SetInt(string name, int value) => _values[name] = (float)value;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	/// <summary>
	/// Particles that play for their duration, or on and on when looping.
	/// </summary>
	public class ParticleSystem : Component, ITick
	{
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public Color startColor = Color.white;
		public float startLifetime = 1f;
		public float emissionRate = 10f;
		private float _time;

		public int particleCount { get; private set; }

		/// <summary>
		/// Adds particles that live for the start lifetime.
		/// </summary>
		public void Emit(int count)
		{
			particleCount += count;
			_emittedAt = _time;
			if (!Host.Ticking.Contains(this))
				Host.Ticking.Add(this);
		}

		private float _emittedAt;

		public bool isPlaying { get; private set; }
		public float time => _time;

		public void Play(bool withChildren = true)
		{
			isPlaying = true;
			_time = 0f;
			if (!Host.Ticking.Contains(this))
				Host.Ticking.Add(this);
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
					child.Play(false);
		}

		public void Stop(bool withChildren = true)
		{
			isPlaying = false;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>().Where(p => p != this))
					child.Stop(false);
		}

		public void Clear(bool withChildren = true)
		{
		}

		void ITick.Tick(float deltaTime)
		{
			if (_destroyed || !gameObject.activeInHierarchy)
				return;
			_time += deltaTime;
			if (particleCount > 0 && _time - _emittedAt >= startLifetime)
				particleCount = 0;
			if (!isPlaying)
				return;
			if (!loop && _time >= duration + startLifetime)
				isPlaying = false;
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		RGB24 = 3,
		RGBA32 = 4,
		PVRTC_RGB4 = 32
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>
	/// An image: its size is read from PNG bytes; its pixels are blank.
	/// </summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
			this.format = format;
		}

		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

		/// <summary>
		/// Takes the size of a PNG image; false for anything else.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32,
		Default
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public RenderTextureFormat format { get; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) =>
			new RenderTexture(width, height, depthBuffer, format);

		public static void ReleaseTemporary(RenderTexture temp) => temp._destroyed = true;
	}

	/// <summary>
	/// Image effects: a blit draws nothing here.
	/// </summary>
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
		}
	}

	/// <summary>
	/// A part of a texture with a pivot.
	/// </summary>
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name };

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}
}
