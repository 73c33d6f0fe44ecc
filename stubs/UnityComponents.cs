/*
 * Stand-in for the Unity 3 engine: the built-in components and services the game's scripts call
 * (time, input, application, GUI, rendering, audio, particles, physics bodies and colliders).
 * Each keeps what is set on it and shows what was done to it; nothing is drawn, heard or
 * simulated beyond moving awake rigidbodies by their velocity.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>Answers from what the host set with SetKey, SetButton, SetAxis and Type.</summary>
	public static class Input
	{
		private static readonly Dictionary<string, int> held = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static string typed = "";
		private static int typedFrame = -1;

		public static void SetKey(string name, bool isHeld)
		{
			if (!isHeld)
			{
				held.Remove(name);
			}
			else if (!held.ContainsKey(name))
			{
				held[name] = EngineLoop.frameCount + 1;
			}
		}

		public static void SetButton(string name, bool isHeld)
		{
			SetKey("button:" + name, isHeld);
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		/// <summary>Typed text, read as inputString in the next frame only.</summary>
		public static void Type(string text)
		{
			typed = text;
			typedFrame = EngineLoop.frameCount + 1;
		}

		internal static void Clear()
		{
			held.Clear();
			axes.Clear();
			typed = "";
			typedFrame = -1;
		}

		internal static void EndFrame()
		{
			if (typedFrame <= EngineLoop.frameCount)
			{
				typed = "";
			}
		}

		/// <summary>
		/// Any name works here; Unity throws an ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name)
		{
			return held.ContainsKey(name);
		}

		/// <summary>Only in the frame the key went down.</summary>
		public static bool GetKeyDown(string name)
		{
			int frame;
			return held.TryGetValue(name, out frame) && frame == EngineLoop.frameCount;
		}

		public static bool GetButtonDown(string name)
		{
			return GetKeyDown("button:" + name);
		}

		/// <summary>
		/// An axis never set gives 0 here; Unity throws an ArgumentException for an axis that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		public static bool anyKey
		{
			get { return held.Count > 0 || inputString.Length > 0; }
		}

		public static bool anyKeyDown
		{
			get { return inputString.Length > 0 || held.ContainsValue(EngineLoop.frameCount); }
		}

		public static string inputString
		{
			get { return typedFrame == EngineLoop.frameCount ? typed : ""; }
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineLoop.pendingLevel = name;
		}

		/// <summary>Sends OnApplicationQuit and marks the engine as quit.</summary>
		public static void Quit()
		{
			foreach (GameObject gameObject in EngineLoop.sceneObjects.ToArray())
			{
				gameObject.SendMessage("OnApplicationQuit");
			}
			EngineLoop.HasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
		/// <summary>
		/// Fixed here; Unity reports the real screen size.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public enum QualityLevel
	{
		Fastest = 0,
		Fast = 1,
		Simple = 2,
		Good = 3,
		Beautiful = 4,
		Fantastic = 5,
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Fantastic;
	}

	public enum TextureFormat
	{
		RGB24 = 3,
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public int width;
		public int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The format and mipmap arguments are ignored here; Unity makes the texture in that
		/// format, with mipmaps if asked.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] shared = new Material[0];
		private bool instanced;

		/// <summary>The first of the materials.</summary>
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
				{
					shared = new Material[1];
				}
				shared[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}

		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!instanced)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		internal override void Copied()
		{
			shared = (Material[])shared.Clone();
			instanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();

		internal override void Copied()
		{
			material = new Material(material);
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Mesh : Object
	{
		private readonly List<int[]> triangleLists = new List<int[]> { new int[0] };
		private readonly List<int[]> strips = new List<int[]> { new int[0] };

		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv1 = new Vector2[0];

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public int subMeshCount
		{
			get { return triangleLists.Count; }
			// Only grows here; Unity also discards submeshes when a smaller count is set.
			set
			{
				while (triangleLists.Count < value)
				{
					triangleLists.Add(new int[0]);
					strips.Add(new int[0]);
				}
			}
		}

		/// <summary>The first submesh's triangles.</summary>
		public int[] triangles
		{
			// Returns the first submesh's own array; Unity's triangles returns a copy holding the
			// triangles of all submeshes.
			get { return triangleLists[0]; }
			set { triangleLists[0] = value; }
		}

		public int[] GetTriangles(int submesh)
		{
			return triangleLists[submesh];
		}

		public int[] GetTriangleStrip(int submesh)
		{
			return strips[submesh];
		}

		public void SetTriangleStrip(int[] triangles, int submesh)
		{
			subMeshCount = submesh + 1;
			strips[submesh] = triangles;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>
		/// Returns the shared mesh itself; in Unity the first read of mesh makes an instance copy.
		/// </summary>
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>
		/// Stays playing until Stop here; in Unity isPlaying turns false when a non-looping clip
		/// finishes.
		/// </summary>
		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Animation : Behaviour
	{
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>
		/// Always true here; Unity returns false when there is no default clip.
		/// </summary>
		public bool Play()
		{
			playing = true;
			return true;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	/// <summary>Counts the particles Emit was asked for in particleCount.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public int particleCount;

		/// <summary>
		/// Counts one particle here; Unity's Emit() emits a random count between minEmission and
		/// maxEmission.
		/// </summary>
		public void Emit()
		{
			Emit(1);
		}

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		public PhysicMaterial material;
	}

	public class SphereCollider : Collider
	{
	}

	/// <summary>Keeps velocity and mass; EngineLoop moves an awake body by its velocity each fixed step.</summary>
	public class Rigidbody : Component
	{
		private Vector3 currentVelocity;
		internal bool sleeping;

		public float mass = 1;

		public Vector3 velocity
		{
			get { return currentVelocity; }
			set
			{
				currentVelocity = value;
				sleeping = false;
			}
		}

		public void Sleep()
		{
			currentVelocity = Vector3.zero;
			sleeping = true;
		}

	}

	/// <summary>A contact, made by the host as physics would report it.</summary>
	public class Collision
	{
		private readonly GameObject other;
		private readonly Vector3 velocity;

		public Collision(GameObject other, Vector3 relativeVelocity)
		{
			this.other = other;
			velocity = relativeVelocity;
		}

		public GameObject gameObject
		{
			get { return other; }
		}

		public Transform transform
		{
			get { return other.transform; }
		}

		public Collider collider
		{
			get { return other.collider; }
		}

		public Rigidbody rigidbody
		{
			get { return other.rigidbody; }
		}

		public Vector3 relativeVelocity
		{
			get { return velocity; }
		}
	}
}
