// Stand-in for the Unity engine's audio, rendering and animation components (UnityEngine). Nothing
// is drawn or heard: a played clip prints "sound: NAME" while the listener's volume is above 0, and
// the Animator keeps its parameters and sends the events of clips attached to a bool.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A blank placeholder for a sound: a name and a length.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip() { }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public void Play() { PlayOneShot(clip, volume); }
		public void Stop() { }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && isActiveAndEnabled && AudioListener.volume > 0) Engine.Print("sound: " + clip.name);
		}
	}

	/// <summary>A blank placeholder for an image.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { name = "Texture2D " + width + "x" + height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material materialValue;

		public Material material { get { return materialValue ?? (materialValue = new Material { name = gameObject.name }); } }

		internal override void AfterClone() { materialValue = null; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void Clear() { particleCount = 0; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		HashSet<string> triggers = new HashSet<string>();
		List<Clip> clips = new List<Clip>();
		public float speed = 1f;

		class Clip
		{
			public string boolName;
			public float length, time = -1f;
			public KeyValuePair<float, string>[] events;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float value; return floats.TryGetValue(name, out value) ? value : 0f; }
		public void SetTrigger(string name) { triggers.Add(name); }

		/// <summary>
		/// Stand-in for a clip in the controller, played while the bool is set: each event
		/// (seconds into the clip, method name) is sent to this object when the clip reaches it.
		/// </summary>
		public void AddClip(string boolName, float length, params KeyValuePair<float, string>[] events)
		{
			clips.Add(new Clip { boolName = boolName, length = length, events = events });
		}

		void Update()
		{
			foreach (Clip clip in clips.ToArray())
			{
				if (!GetBool(clip.boolName)) { clip.time = -1f; continue; }
				float from = clip.time;
				clip.time = from < 0 ? 0 : from + Time.deltaTime * speed;
				foreach (KeyValuePair<float, string> e in clip.events)
					if ((from < 0 ? e.Key >= 0 : e.Key > from) && e.Key <= clip.time && GetBool(clip.boolName))
						gameObject.SendMessage(e.Value, SendMessageOptions.DontRequireReceiver);
				if (clip.time >= clip.length) clip.time = -1f;
			}
		}

		internal override void AfterClone()
		{
			floats = new Dictionary<string, float>(floats);
			bools = new Dictionary<string, bool>(bools);
			triggers = new HashSet<string>(triggers);
			clips = new List<Clip>(clips);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize() { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
