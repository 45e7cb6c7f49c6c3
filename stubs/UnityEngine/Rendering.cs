// Stand-in for the Unity engine's rendering parts, all blank: Camera (one plain orthographic
// mapping: one world unit = one pixel, the screen centre at the camera), Renderer/SpriteRenderer
// (bounds from position and sprite size), Sprite, Texture/Texture2D (name and size; a blank PNG
// out, the size read back in), and Animation/Animator/ParticleSystem remembering what was played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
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
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal override void CopyFrom(Component src) { m_Enabled = ((Renderer)src).m_Enabled; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		// Centred on the object; the sprite's size in world units times the object's scale.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				var l = transform.lossyScale;
				var r = sprite.m_Rect;
				float ppu = sprite.m_PixelsPerUnit;
				return new Bounds(transform.position, new Vector3(Math.Abs(r.width / ppu * l.x), Math.Abs(r.height / ppu * l.y), 0));
			}
		}
		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			var r = (SpriteRenderer)src;
			sprite = r.sprite; color = r.color;
		}
	}

	public sealed class Sprite : Object
	{
		internal Rect m_Rect;
		internal float m_PixelsPerUnit;
		Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get { return m_Rect; } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, m_Rect = rect, m_PixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	// Blank: a name and a size. EncodeToPNG gives a blank (white) image of that size; LoadImage
	// takes the size from a PNG's header.
	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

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
		static uint Crc(byte[] buf, int start, int len)
		{
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + len; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			}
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

	// Plays nothing: remembers what was played (Played), and counts as playing for one second.
	public sealed class Animation : Behaviour
	{
		internal const double ClipLength = 1.0;
		double m_Until = double.MinValue;
		public readonly List<string> Played = new List<string>();
		public bool Play() { Played.Add(""); m_Until = Host.time + ClipLength; return true; }
		public void Stop() { m_Until = double.MinValue; }
		public bool isPlaying { get { return Host.time < m_Until; } }
	}

	// Plays nothing: remembers the states played (Played).
	public sealed class Animator : Behaviour
	{
		public readonly List<string> Played = new List<string>();
		public void Play(string stateName) { Played.Add(stateName); }
	}

	// Plays nothing: counts as playing for one second after it wakes (play on awake), then stops.
	public sealed class ParticleSystem : Component
	{
		internal const double Duration = 1.0;
		double m_Until = double.MinValue;
		public int Plays { get; private set; }
		internal override void OnActivated() { Plays++; m_Until = Host.time + Duration; }
		internal override void OnDeactivated() { m_Until = double.MinValue; }
		public bool isPlaying { get { return Host.time < m_Until; } }
	}
}
