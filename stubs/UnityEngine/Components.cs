// Stand-in for Unity's engine (UnityEngine): physics, rendering, camera, animator, audio and the legacy GUI / IMGUI.
// No pixels are drawn and no sound is played: what is drawn each frame is recorded and each play is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal const float Friction = 2f;
		public Vector3 velocity;
		public float mass = 1f;
		/// <summary>A velocity change of force / mass over one fixed step.</summary>
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }
		public Collision(GameObject other) { gameObject = other; }
	}

	public class Texture : Object { }

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public Texture2D(string name) { this.name = name; }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material(string name) { this.name = name; }
		internal Material Clone() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		Material _material;
		/// <summary>This renderer's own material.</summary>
		public Material material { get { return _material ?? (_material = new Material(name)); } set { _material = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				// Unity returns the first enabled camera tagged MainCamera, but this only needs an
				// active object with a Camera and ignores enabled.
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null) return c;
				}
				return null;
			}
		}
	}

	public class Animator : Behaviour
	{
		[NonSerialized] Dictionary<string, object> _parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { _parameters[name] = value; }
		public void SetFloat(string name, float value) { _parameters[name] = value; }
	}

	public class GUISkin : Object { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public static class GUI
	{
		/// <summary>A label or button drawn in a frame.</summary>
		public struct Drawn
		{
			public string Kind, Style, Text;
			public bool Enabled;
		}

		internal static List<Drawn> _drawing = new List<Drawn>();
		/// <summary>The labels and buttons drawn in the last frame.</summary>
		public static List<Drawn> LastFrame = new List<Drawn>();
		/// <summary>A click that the player has made: it goes to the first enabled button with this style or text.</summary>
		public static string PendingClick;

		public static GUISkin skin;
		public static int depth;
		public static bool enabled = true;
		public static Color color = Color.white;

		internal static void ResetState() { skin = null; depth = 0; enabled = true; color = Color.white; }

		/// <summary>
		/// Nothing is drawn or recorded here, unlike Unity, so the fade overlay never shows in
		/// GUI.LastFrame.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }

		internal static bool Draw(string kind, string text, string style)
		{
			_drawing.Add(new Drawn { Kind = kind, Style = style, Text = text, Enabled = enabled });
			// A button returns true only when it matches PendingClick, which it clears, so one
			// click fires at most one button; Unity reports real mouse or touch input instead.
			if (kind != "button" || !enabled || PendingClick == null || (PendingClick != style && PendingClick != text)) return false;
			PendingClick = null;
			return true;
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, string style) { GUI.Draw("label", text, style); }
		public static bool Button(string text, string style) { return GUI.Draw("button", text, style); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(float length) { this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		float _volume = 1f;
		bool _playing;
		float _startedAt;
		public bool loop;
		public AudioClip clip;

		/// <summary>Clamped to 0..1, as in Unity.</summary>
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

		public bool isPlaying { get { return _playing && clip != null && (loop || Time.time < _startedAt + clip.length); } }

		public void Play()
		{
			_playing = true;
			_startedAt = Time.time;
			Engine.Print("sound: " + (clip != null ? clip.name : "none"));
		}

		public void Stop() { _playing = false; }

		public void PlayOneShot(AudioClip oneShot) { Engine.Print("sound: " + (oneShot != null ? oneShot.name : "none")); }
	}
}
