// Stand-in for the engine's rendering, GUI and audio types (not the engine): nothing is drawn or heard; state is kept.
using System;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }
	public enum ScaleMode { ScaleAndCrop = 1, ScaleToFit }
	public enum AvatarIKGoal { LeftHand = 2, RightHand }

	public class Texture : Object
	{
		public int width;
	}
	public class Texture2D : Texture
	{
		Color[] pixels;
		/// <summary>
		/// In this stub the height only sizes the pixel array and is not kept, while Unity's
		/// textures expose a height property.
		/// </summary>
		public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}
	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		/// <summary>
		/// In this stub both widths are ignored and nothing is stored, while Unity sets the line's
		/// start and end widths.
		/// </summary>
		public void SetWidth(float start, float end) { }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
	public class Light : Behaviour
	{
		public LightShadows shadows;
	}
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { Host.GuiDraws.Add((position, image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// In this stub every clip lasts one second unless set, while Unity takes the length from
		/// the audio data.
		/// </summary>
		public float length = 1f;
	}
	public class AudioListener : Behaviour
	{
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; time = 0; }
		public void Stop() { playing = false; }
		protected internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
		protected internal override void EngineUpdate(float deltaTime)
		{
			if (!playing) return;
			time += deltaTime * pitch;
			if (clip == null || time >= clip.length) { if (loop && clip != null) time = 0; else playing = false; }
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1f;
	}
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
