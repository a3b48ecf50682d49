// Stand-in for UnityEngine.Animation (AnimationState, AnimationClip), Animator and AnimationCurve.
// Nothing is posed: Animation keeps each clip's state (time, speed, playing) and moves the time on
// each frame; Animator keeps its parameters; AnimationCurve evaluates its keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A clip: its name and length in seconds (clips are not loaded from assets here, so whoever builds
	// the object gives the length).
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		internal AnimationState(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public string name { get; private set; }
		public float length { get; private set; }
		public float speed = 1f;
		public float time;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		// The clip Play() plays.
		public AnimationClip clip;

		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly Queue<string> queued = new Queue<string>();

		// The state of the named clip (length 0 when the object has no such clip).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					s = new AnimationState(name, clip != null && clip.name == name ? clip.length : 0f);
					states[name] = s;
				}
				return s;
			}
		}

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}

		// Plays the clip from its start, stopping the others.
		public bool Play(string animation)
		{
			foreach (AnimationState s in states.Values) s.enabled = false;
			AnimationState state = this[animation];
			state.time = state.speed < 0f ? state.length : 0f;
			state.enabled = true;
			queued.Clear();
			return true;
		}

		// Plays the clip once the clips now playing have finished.
		public void PlayQueued(string animation)
		{
			if (isPlaying) queued.Enqueue(animation);
			else Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
			queued.Clear();
		}

		// Sets every clip back to its start.
		public void Rewind()
		{
			foreach (AnimationState s in states.Values) s.time = 0f;
		}

		// Poses the object at the clips' current times; there is no pose to apply here, so this
		// only ends the clips whose time has run out.
		public void Sample()
		{
			foreach (AnimationState s in states.Values)
				if (s.enabled && (s.time > s.length || s.time < 0f)) s.enabled = false;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.enabled) return true;
				return false;
			}
		}

		// Called each frame by the engine: moves the playing clips on; a clip ends at its end (or
		// start, played backwards), then the next queued one starts.
		void Update()
		{
			foreach (AnimationState s in new List<AnimationState>(states.Values))
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if (s.time > s.length || s.time < 0f)
				{
					s.time = Mathf.Clamp(s.time, 0f, s.length);
					s.enabled = false;
				}
			}
			if (!isPlaying && queued.Count > 0) Play(queued.Dequeue());
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		// A trigger stays set until a state transition uses it; with no state machine here, it is
		// used up at the end of the frame it was set in.
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

		void LateUpdate() { triggers.Clear(); }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	// A curve through keys, with Hermite pieces between them and the end values held outside.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			Keyframe[] k = keys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (i < k.Length - 2 && time > k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
