// Stand-in for the Unity engine (not Unity): renderer, sound, animation, particle and mesh parts. Plain: there is no
// screen or sound device, so nothing is drawn, played or animated; they keep the values the scripts read.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
		public bool GetBool(string name) => parameters.TryGetValue(name, out float value) && value != 0;
		public void SetFloat(string name, float value) => parameters[name] = value;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class ParticleSystem : Component {
		public MainModule main;

		public struct MainModule {
			public float duration;
		}
	}

	//drawn as a unit cube under its transform
	public class Renderer : Component {
		public Bounds bounds => transform.WorldBounds(new Bounds(Vector3.zero, Vector3.one));
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;

		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}
}
