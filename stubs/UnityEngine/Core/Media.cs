// Stand-in for the engine's rendering, GUI and audio types (not the engine): nothing is drawn or heard; state is kept.
using System;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void Apply() { }
	}
	public class Sprite : Object { public Texture2D texture; }

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public int positionCount { get { return positions.Length; } set { SetVertexCount(value); } }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}
	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1f;
		public Color color = Color.white;
	}
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { Host.GuiDraws.Add((position, image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f, time;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; time = 0; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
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
		public Color color = Color.white;
	}
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1f;
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}
