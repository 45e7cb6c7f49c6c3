// Stand-in for the Unity engine's rendering parts, all blank: Camera (one plain orthographic
// mapping, one world unit = one pixel, screen centre at the camera), Renderer/SpriteRenderer
// (bounds from position and sprite size), Sprite, Texture/Texture2D (name and size; PNG out and in),
// Material/Shader, and Animation/Animator/ParticleSystem remembering what was played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Rect rect = new Rect(0, 0, 1, 1);

		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			base.CopyFrom(src, remap);
			var c = (Camera)src;
			orthographic = c.orthographic; orthographicSize = c.orthographicSize; fieldOfView = c.fieldOfView;
			nearClipPlane = c.nearClipPlane; farClipPlane = c.farClipPlane; depth = c.depth; cullingMask = c.cullingMask;
			backgroundColor = c.backgroundColor; clearFlags = c.clearFlags; rect = c.rect;
		}

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (var go in Host.AllObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					var c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras
		{
			get
			{
				var l = new List<Camera>();
				foreach (var c in FindObjectsOfType<Camera>()) if (c.enabled) l.Add(c);
				return l.ToArray();
			}
		}
		public static int allCamerasCount { get { return allCameras.Length; } }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } set { } }
		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var c = transform.position;
			return new Vector3(s.x - Screen.width / 2f + c.x, s.y - Screen.height / 2f + c.y, s.z + c.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public void Render() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
		public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; }
		public void SetFloat(string n, float v) { }
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public Material material { get; set; }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			var r = (Renderer)src;
			m_Enabled = r.m_Enabled; material = r.material; sortingOrder = r.sortingOrder; sortingLayerName = r.sortingLayerName; sortingLayerID = r.sortingLayerID;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		// Centred on the object; the sprite's size in world units times the object's scale.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				var s = sprite.bounds.size;
				var l = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x * l.x), Math.Abs(s.y * l.y), 0));
			}
		}
		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			base.CopyFrom(src, remap);
			var r = (SpriteRenderer)src;
			sprite = r.sprite; color = r.color; flipX = r.flipX; flipY = r.flipY;
		}
	}

	public enum SpriteMeshType { FullRect, Tight }

	public sealed class Sprite : Object
	{
		Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector4 border { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			var s = Create(texture, rect, pivot, pixelsPerUnit); s.border = border; return s;
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	// Blank: a name and a size. EncodeToPNG gives a blank (white) image of that size; LoadImage
	// takes the size from a PNG's header.
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture { get { return new Texture2D(4, 4) { name = "white" }; } }
		public static Texture2D blackTexture { get { return new Texture2D(4, 4) { name = "black" }; } }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { m_Width = w; m_Height = h; return true; }
		public Color GetPixel(int x, int y) { return Color.white; }
		public void SetPixel(int x, int y, Color c) { }
		public Color[] GetPixels() { var a = new Color[m_Width * m_Height]; for (int i = 0; i < a.Length; i++) a[i] = Color.white; return a; }
		public void SetPixels(Color[] colors) { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
			var raw = new byte[(w * 4 + 1) * h];
			for (int y = 0; y < h; y++)
				for (int i = 1; i <= w * 4; i++) raw[y * (w * 4 + 1) + i] = 255;
			var ms = new MemoryStream();
			ms.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)w); BE(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 6; // 8 bit RGBA
			Chunk(ms, "IHDR", ihdr);
			Chunk(ms, "IDAT", Zlib(raw));
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}
		public byte[] EncodeToJPG() { return EncodeToPNG(); }

		static void BE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static byte[] Zlib(byte[] data)
		{
			var ms = new MemoryStream();
			ms.WriteByte(0x78); ms.WriteByte(0x9C);
			using (var d = new DeflateStream(ms, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (var x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			var t = new byte[4]; BE(t, 0, (b << 16) | a); ms.Write(t, 0, 4);
			return ms.ToArray();
		}
		static uint[] crcTable;
		static uint Crc(byte[] buf, int start, int len)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + len; i++) crc = crcTable[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BE(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			BE(b, 8 + data.Length, Crc(b, 4, 4 + data.Length));
			s.Write(b, 0, b.Length);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public sealed class AnimationState
	{
		internal Animation m_Owner;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float length { get { return clip != null ? clip.length : 1f; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public WrapMode wrapMode { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
	}

	// Plays nothing: remembers which clip was asked for, and counts as playing for the clip's
	// length (1 s for an unnamed clip) unless it loops.
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		internal string m_Playing;
		internal double m_Until;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public readonly List<string> Played = new List<string>();

		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			base.CopyFrom(src, remap);
			var a = (Animation)src; clip = a.clip; playAutomatically = a.playAutomatically; wrapMode = a.wrapMode;
		}
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { m_Owner = this, name = name, clip = clip != null && clip.name == name ? clip : null };
				return s;
			}
		}
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var s = this[animation];
			m_Playing = animation;
			Played.Add(animation);
			var wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			m_Until = wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever ? double.MaxValue : Host.time + s.length / Math.Max(0.0001f, Math.Abs(s.speed));
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public void Stop() { m_Playing = null; }
		public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
		public void Rewind() { }
		public void Rewind(string name) { }
		public void Sample() { }
		public bool isPlaying { get { return m_Playing != null && Host.time < m_Until; } }
		public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		public bool IsName(string name) { return m_Name == name; }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return 1f; } }
	}

	// Plays nothing: remembers the last state played and the parameters set.
	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1f;
		internal string m_State;
		internal double m_Since;
		public readonly List<string> Played = new List<string>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal override void CopyFrom(Component src, Func<object, object> remap) { base.CopyFrom(src, remap); speed = ((Animator)src).speed; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; m_Since = Host.time; Played.Add(stateName); }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = (float)(Host.time - m_Since) * speed };
		}
	}

	// Plays nothing: counts as playing for its duration after Play (and on activation when
	// playOnAwake), or until Stop when it loops.
	public sealed class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop;
		public float duration = 1f;
		public float startDelay;
		public bool enableEmission = true;
		internal bool m_Playing;
		internal double m_Start;
		internal bool m_WasActive;
		public int Plays { get; private set; }

		internal override void CopyFrom(Component src, Func<object, object> remap)
		{
			var p = (ParticleSystem)src; playOnAwake = p.playOnAwake; loop = p.loop; duration = p.duration; startDelay = p.startDelay; enableEmission = p.enableEmission;
		}
		internal override void OnActivated() { if (playOnAwake) Play(); }
		internal override void OnDeactivated() { m_Playing = false; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_Playing = true; m_Start = Host.time; Plays++; }
		public void Stop() { m_Playing = false; }
		public void Stop(bool withChildren) { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
		public bool isPlaying { get { return m_Playing && (loop || Host.time < m_Start + startDelay + duration); } }
		public bool isStopped { get { return !isPlaying; } }
		public bool isPaused { get { return false; } }
		public int particleCount { get { return isPlaying ? 1 : 0; } }
	}
}
