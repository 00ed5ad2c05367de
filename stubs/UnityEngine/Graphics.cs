// Stand-in for the Unity engine (UnityEngine): Camera (orthographic), renderers, textures (blank PNG), canvas, Animator, GUI.
// Nothing is drawn.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public RenderTexture targetTexture { get; set; }
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Engine.comps.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c._enabled && c.go.Active && c.go.tag == "MainCamera");

		float K => orthographicSize * 2 / Screen.height;
		/// <summary>
		/// Maps orthographically from the camera's position and orthographicSize alone and ignores
		/// its rotation; Unity also applies the camera's rotation and projection mode.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * K, p.y + (position.y - Screen.height / 2f) * K, p.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = transform.position;
			return new Vector3((position.x - p.x) / K + Screen.width / 2f, (position.y - p.y) / K + Screen.height / 2f, position.z - p.z);
		}
		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		public void Render() { }
	}

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Component
	{
		public bool interactable { get; set; } = true;
	}

	public sealed class Animator : Behaviour
	{
		public float speed { get; set; } = 1;
		public string clipEvent;   // sent to the GameObject once per activation, clipLength seconds (scaled by speed) after it
		public float clipLength;
		internal float t;
		internal bool fired;
		internal override void Enabled() { t = 0; fired = false; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public sealed class Sprite : Object { }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// SetPixel, Apply and ReadPixels do nothing in this stub, so EncodeToPNG never reflects
		/// them; in Unity they change the texture's pixels.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }

		// A blank (transparent RGBA) PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(new byte[(width * 4 + 1) * height]);
			var ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
			s.Write(b);
			var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(td);
			uint crc = 0xFFFFFFFF;
			foreach (var x in td)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(b, ~crc);
			s.Write(b);
		}
	}

	public sealed class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
