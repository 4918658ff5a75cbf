// Stand-in for the Unity engine's device parts (Collider, BoxCollider, Rigidbody, Renderer, Material, Animation, AudioSource, AudioClip, Texture, CanvasGroup): they hold their fields; no physics, rendering or sound.
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
	}

	public class Renderer : Component {
		Material _material;

		public Material material {
			get {
				if (_material == null) _material = new Material { name = name };
				return _material;
			}
		}
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public float GetFloat(string name) {
			float v;
			return floats.TryGetValue(name, out v) ? v : 0f;
		}
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetColor(string name, Color value) { colors[name] = value; }
	}

	public class Animation : Behaviour {
		/// <summary>The clip last asked to play.</summary>
		public string playedClip;

		public void Play(string animation) {
			playedClip = animation;
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class Texture : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float startTime = -1f;

		/// <summary>Playing from Play until the clip's length has passed in game time (for ever when looping), or until Stop.</summary>
		public bool isPlaying {
			get { return clip != null && startTime >= 0f && (loop || Time.time - startTime < clip.length); }
		}

		public void Play() { startTime = Time.time; }
		public void Stop() { startTime = -1f; }
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
	}
}
