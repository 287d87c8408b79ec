// Stand-in for the engine's rendering: cameras, lights, renderers, materials and textures are plain
// objects that keep what the game sets on them; nothing is drawn.
using System.Linq;
using UnityEngine.Host;
using UnityEngine.Rendering;

namespace UnityEngine
{
	/// <summary>
	/// Camera.main searches the live cameras, Renderer hands out a copy of its shared material that
	/// belongs to it alone, and Texture2D.LoadImage reads the size from PNG and JPEG headers.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);

		// The first enabled camera tagged MainCamera on an active object, else the first camera there is.
		public static Camera main
		{
			get
			{
				Camera[] all = Loop.FindObjects(typeof(Camera)).Cast<Camera>().ToArray();
				// Where no enabled camera carries the tag, any camera is returned, whereas Unity
				// gives null.
				return all.FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}
	}

	public partial class Light : Behaviour
	{
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool instanced;

		public Material sharedMaterial
		{
			get { return shared ?? (shared = new Material { name = "Default-Material" }); }
			set { shared = value; instanced = false; }
		}

		// As in the engine, the first read makes a copy of the shared material that belongs to this renderer alone.
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class SkinnedMeshRenderer : Renderer
	{
	}

	public partial class TrailRenderer : Renderer
	{
		public float time = 5f;

		public void Clear()
		{
		}
	}

	public partial class MeshFilter : Component
	{
	}

	public partial class Mesh : Object
	{
	}

	public partial class ParticleSystem : Component
	{
		public float startSize = 1f;
	}

	public partial class Shader : Object
	{
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
		}
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

	public partial class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// Takes its size from PNG or JPEG data; anything else gives the engine's 8×8 question-mark image.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ImageSize(data ?? new byte[0], out w, out h);
			width = ok ? w : 8;
			height = ok ? h : 8;
			return ok;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			for (int i = 2; i + 8 < d.Length;)
			{
				if (d[i] != 0xFF)
					return false;
				int marker = d[i + 1];
				if (marker == 0xFF)
				{
					i++;
					continue;
				}
				if (marker == 0x01 || marker >= 0xD0 && marker <= 0xD9)
				{
					i += 2;
					continue;
				}
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = d[i + 5] << 8 | d[i + 6];
					w = d[i + 7] << 8 | d[i + 8];
					return w > 0 && h > 0;
				}
				i += 2 + (d[i + 2] << 8 | d[i + 3]);
			}
			return false;
		}
	}

	public partial class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The arguments are ignored, so the sprite holds no texture or rect, unlike the
			// engine's Sprite.Create.
			return new Sprite();
		}
	}

	public static partial class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
		public static Material skybox;
	}

	public static partial class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
		}
	}

	public partial class ReflectionProbe : Behaviour
	{
		static int renders;

		public ReflectionProbeRefreshMode refreshMode;
		public ReflectionProbeTimeSlicingMode timeSlicingMode;

		// Returns the render's id; nothing is drawn, so it is finished at once.
		public int RenderProbe()
		{
			return ++renders;
		}
	}

	public static partial class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ReflectionProbeRefreshMode { OnAwake, EveryFrame, ViaScripting }
	public enum ReflectionProbeTimeSlicingMode { AllFacesAtOnce, IndividualFaces, NoTimeSlicing }
}
