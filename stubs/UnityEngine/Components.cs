// Stand-in for the Unity engine: animator, audio, renderers, camera, canvas and assets.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash;
		public override string ToString() { return "state " + nameHash; }
	}

	/// <summary>
	/// Holds the parameters the scripts set. The controller asset with its transitions is engine
	/// data: the host puts the animator in a state with Play, as a transition would.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		int state;
		public float speed = 1;

		internal override Component Copy()
		{
			var copy = (Animator)base.Copy();
			copy.bools = new Dictionary<string, bool>(bools);
			copy.floats = new Dictionary<string, float>(floats);
			return copy;
		}

		/// <summary>FNV-1a of the UTF-8 string: the same name always gives the same number.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) hash = (hash ^ b) * 16777619;
			return (int)hash;
		}
		public void Play(string stateName) { state = StringToHash(stateName); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { nameHash = state }; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
		/// <summary>
		/// SetTrigger stores the trigger as a bool that stays true until SetBool clears it. In
		/// Unity, a trigger resets once a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { bools[name] = true; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		double endAt = -1;
		/// <summary>True until the clip's length in scaled time has passed since it was started, or Stop.</summary>
		public bool isPlaying { get { return Time.now < endAt; } }
		public void Play() { endAt = End(clip); }
		public void Stop() { endAt = -1; }
		public void PlayOneShot(AudioClip clip) { endAt = System.Math.Max(endAt, End(clip)); }
		/// <summary>
		/// The end time is the clip's length and ignores pitch. In Unity, pitch changes the
		/// playback rate, so a clip at pitch 0.7 plays longer.
		/// </summary>
		static double End(AudioClip clip) { return Time.now + (clip == null ? 0 : clip.length); }

		/// <summary>Plays the clip from a temporary "One shot audio" object that is removed after the clip's length.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip == null ? 0 : clip.length);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
		public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out var v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions.TryGetValue(index, out var v) ? v : Vector3.zero; }
	}

	public class ParticleSystem : Component { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main
		{
			get
			{
				// Any object tagged MainCamera with a Camera component is taken, whether or not
				// the camera is enabled. Unity's Camera.main gives only an enabled camera with
				// that tag.
				var go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Canvas : Behaviour { }
	public class CanvasGroup : Component { public float alpha = 1; }

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour { public Color color = Color.white; }
	public class Image : Graphic { }
	public class Text : Graphic { public string text = ""; }

	public struct Navigation
	{
		public enum Mode { None = 0, Automatic = 3, Explicit = 4 }
		public Mode mode;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
		public void Select() { EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject); }
	}
	public class Button : Selectable { }
	public class Slider : Selectable { public float value; }
}

namespace UnityEngine.EventSystems
{
	/// <summary>Holds the selected UI object; the last one enabled is current.</summary>
	public class EventSystem : Behaviour
	{
		static EventSystem last;
		public static EventSystem current { get { return last == null ? null : last; } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void OnEnable() { last = this; }
		void OnDisable() { if (last == this) last = null; }
	}
}
