// Stand-in for Unity's camera, renderer, textures, the phone's front camera and sound (Unity and
// the phone are not on these machines). Nothing is drawn: textures keep their size and pixels,
// a screen read gives a blank screen, and sound prints what would play.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelHeight { get { return Screen.height; } }
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public void SetFloat(string name, float value) { }
	}

	public class Renderer : Component
	{
		Material shared;
		public Material material { get { return shared ?? (shared = new Material()); } }
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24, RGBAHalf }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) { pixels = colors.ToArray(); }
		public void Apply() { }

		/// <summary> Nothing is rendered here, so the screen reads as black. </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color { a = 1 };
		}

		public byte[] EncodeToPNG()
		{
			var rows = new MemoryStream();
			using (var z = new ZLibStream(rows, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						var c = pixels[y * width + x];
						z.Write(new[] { c.r, c.g, c.b, c.a }.Select(v => (byte)Math.Round(Mathf.Clamp01(v) * 255)).ToArray());
					}
				}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", rows.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
		public bool isFrontFacing { get; internal set; }
	}

	/// <summary> The phone's one front camera, delivering frames of the requested size. </summary>
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Front Camera", isFrontFacing = true } }; } }

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			name = deviceName;
			width = requestedWidth;
			height = requestedHeight;
		}

		public bool isPlaying { get; private set; }
		public int videoRotationAngle { get { return 0; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public Color[] GetPixels() { return new Color[width * height]; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		AudioClip current;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		/// <summary> A new clip stops what was playing, as on Unity. </summary>
		public AudioClip clip
		{
			get { return current; }
			set { if (current != value) isPlaying = false; current = value; }
		}

		/// <summary> Without a clip there is nothing to play. </summary>
		public void Play()
		{
			if (!clip) return;
			isPlaying = true;
			Console.WriteLine("bgm: play " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
			Console.WriteLine("bgm: stop");
		}

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("se: " + clip.name); }
	}
}
