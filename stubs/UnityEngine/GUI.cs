// Plain stand-in for the Unity engine: immediate-mode GUI that records what each frame shows, GUI elements,
// textures, materials, cameras and sound sources. Nothing is drawn or played; the host reads what would be.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One control or picture a frame's OnGUI showed, in screen pixels from the top left.</summary>
	public sealed class GUIRecord
	{
		public string kind, text, skin;
		public Rect rect;
		public override string ToString() { return string.Format("{0} {1} \"{2}\"{3}", kind, rect, text, skin == null ? "" : " skin " + skin); }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;

		static Rect Show(string kind, Rect r, string text)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			var screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			Engine.shown.Add(new GUIRecord { kind = kind, rect = screen, text = text, skin = skin?.name });
			return screen;
		}

		/// <summary>True for the first button under this frame's click, which the click is then used by.</summary>
		static bool Press(Rect r, string text)
		{
			var screen = Show("button", r, text);
			if (Engine.click == null || !screen.Contains(Engine.click.Value))
				return false;
			Engine.click = null;
			return true;
		}

		public static bool Button(Rect r, string text) { return Press(r, text); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Press(r, image.name); }
		public static bool RepeatButton(Rect r, string text) { return Press(r, text); }
		public static void Label(Rect r, string text) { Show("label", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Show("texture", r, image.name); }
	}

	public class GUISkin : Object { }

	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		/// <summary>Where it shows, in screen pixels from the top left.</summary>
		public Rect screenRect;
		/// <summary>Takes a point from the bottom left, as touches give it.</summary>
		public bool HitTest(Vector3 screenPosition) { return screenRect.Contains(new Vector2(screenPosition.x, Screen.height - screenPosition.y)); }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
