// Stand-in for the Unity engine's view side: Camera projection, renderers with main-camera visibility
// (OnBecameVisible/OnBecameInvisible), materials, lights, particles, trails, textures, sprites and Graphics.
// Nothing is drawn: there is no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
		public Color backgroundColor = Color.black;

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
		private bool _instanced;

		public bool enabled
		{
			get => _enabled;
			set => _enabled = value;
		}

		public bool isVisible { get; internal set; }

		/// <summary>
		/// A box of the object's scale around its position.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);

		public Material sharedMaterial
		{
			get => _materials.FirstOrDefault();
			set => sharedMaterials = new[] { value };
		}

		public Material[] sharedMaterials
		{
			get => _materials;
			set
			{
				_materials = value;
				_instanced = false;
			}
		}

		/// <summary>
		/// This renderer's own copies of its materials, made on first use.
		/// </summary>
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					_materials = _materials.Select(m => m == null ? null : new Material(m)).ToArray();
					_instanced = true;
				}
				return _materials;
			}
			set => sharedMaterials = value;
		}

		public Material material
		{
			get
			{
				if (_materials.Length == 0)
					_materials = new[] { new Material((Shader)null) };
				return materials[0];
			}
			set => sharedMaterial = value;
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
		public static Shader Find(string name) => new Shader { name = name };
	}

	/// <summary>
	/// Named shader values; a copy made from another starts with its values.
	/// </summary>
	public class Material : Object
	{
		[SerializeField] private Dictionary<string, object> _values = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			_values = new Dictionary<string, object>(source._values);
		}

		public Shader shader { get; set; }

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
		public void SetFloat(string name, float value) => _values[name] = value;
		public float GetFloat(string name) => _values.TryGetValue(name, out object v) ? (float)v : 0f;
		public void SetInt(string name, int value) => _values[name] = (float)value;
	}

	public enum LightType
	{
		Spot,
		Directional,
		Point
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public LightType type = LightType.Point;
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

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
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

		/// <summary>
		/// A blank PNG of this size.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++)
					zlib.Write(new byte[1 + width * 3], 0, 1 + width * 3);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteInt(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			png.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc32(body));
			png.Write(crc, 0, 4);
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

		public static RenderTexture active { get; set; }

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
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}
}
