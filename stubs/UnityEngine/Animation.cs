// Stand-in for the Unity engine: Animator, Animation and their data. Animator keeps its parameters and the state set by Play/CrossFade; nothing is animated.
// Before any play since it was enabled, an Animator plays its default state (its controller's first clip) from the time it was enabled;
// switched off (its object or itself), it forgets its state, so that it plays the default state again once back on.
// Each frame (after Update) an Animator calls the state machine behaviours of its states: OnStateExit and OnStateEnter when the state
// changed, else OnStateUpdate; each Animator has its own copies of the behaviours its controller's states hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Play, CrossFade and their fixed-time forms all go through SetState, which stores a layer's
	/// state name and hashes, counts the play and backdates the layer's start, so that
	/// GetCurrentAnimatorStateInfo can work out normalized time from Time.time and speed at each
	/// query. Tick compares each layer's play count with the one last reported to choose between
	/// exit-and-enter and update callbacks. Animation keeps one AnimationState per clip name and
	/// times it the same way.
	/// </summary>
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool isLooping { get; set; }
		public Vector3 averageSpeed { get; set; }
		[NonSerialized] internal List<AnimationEvent> evts = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return evts.ToArray(); } set { evts = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		public void AddEvent(AnimationEvent evt) { evts.Add(evt); }
	}
	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public float time { get; set; }
		public AnimatorStateInfo animatorStateInfo => default(AnimatorStateInfo);
	}

	public class RuntimeAnimatorController : Object
	{
		[NonSerialized] internal List<AnimationClip> clips = new List<AnimationClip>();
		/// <summary>The state machine behaviours on each state, by state name.</summary>
		[NonSerialized] internal Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
		public AnimationClip[] animationClips { get { return clips.ToArray(); } set { clips = new List<AnimationClip>(value ?? new AnimationClip[0]); } }
	}
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; if (controller != null) { clips = new List<AnimationClip>(controller.clips); behaviours = controller.behaviours; } }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		[NonSerialized] Dictionary<string, AnimationClip> over = new Dictionary<string, AnimationClip>();
		public AnimationClip this[string name] { get { return over.TryGetValue(name, out var c) ? c : clips.FirstOrDefault(x => x.name == name); } set { over[name] = value; } }
		public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
	}

	public struct AnimatorStateInfo
	{
		internal int full, shortHash, tag; internal float norm, len, spd; internal bool looping;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == full || h == shortHash; }
		public int fullPathHash => full;
		public float normalizedTime => norm;
		public float length => len;
		public float speed => spd;
		public bool loop => looping;
	}
	public struct AnimatorClipInfo
	{
		internal AnimationClip c;
		public AnimationClip clip => c;
		public float weight => c == null ? 0f : 1f;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		// plays counts the Play/CrossFade calls; entered is the count whose state the behaviours were last told of
		class Layer { public int state, shortState, plays, entered; public string stateName, enteredName; public float start, weight = 1f; public AnimatorStateInfo last; }
		[NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
		[NonSerialized] List<StateMachineBehaviour> smbs = new List<StateMachineBehaviour>();
		[NonSerialized] Dictionary<string, StateMachineBehaviour[]> stateSmbs = new Dictionary<string, StateMachineBehaviour[]>();
		[NonSerialized] RuntimeAnimatorController smbsOf;
		[NonSerialized] float since;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public bool applyRootMotion { get; set; }
		/// <summary>
		/// Root motion is not computed here: these always read zero movement and no rotation, while
		/// in Unity they report how far the animation moved and turned the object in the last
		/// frame.
		/// </summary>
		public Vector3 deltaPosition => Vector3.zero;
		public Quaternion deltaRotation => Quaternion.identity;
		public Vector3 velocity => Vector3.zero;

		static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n => { uint c = (uint)n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; return c; }).ToArray();
		public static int StringToHash(string name)
		{
			uint c = 0xFFFFFFFFu;
			foreach (var b in Encoding.UTF8.GetBytes(name ?? "")) c = crcTable[(c ^ b) & 0xFF] ^ (c >> 8);
			return (int)(c ^ 0xFFFFFFFFu);
		}

		T Get<T>(int id, T d) => parameters.TryGetValue(id, out var v) && v is T t ? t : d;
		public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => parameters[id] = value;
		/// <summary>
		/// The damp time and delta time are ignored and the value is set at once, whereas Unity
		/// moves the parameter toward it over the damp time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
		public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
		public float GetFloat(string name) => Get(StringToHash(name), 0f);
		public float GetFloat(int id) => Get(id, 0f);
		public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
		public void SetTrigger(int id) => parameters[id] = true;

		Layer L(int layer) { if (!layers.TryGetValue(layer, out var l)) layers[layer] = l = new Layer(); return l; }
		/// <summary>The layer's state; on, before any play, the default state (the controller's first clip) from the time it was enabled.</summary>
		Layer Now(int layer)
		{
			var l = L(layer);
			if (layer == 0 && l.state == 0 && l.stateName == null && isActiveAndEnabled && runtimeAnimatorController?.clips.FirstOrDefault() is AnimationClip first)
			{
				l.stateName = first.name; l.state = StringToHash(GetLayerName(0) + "." + first.name); l.shortState = StringToHash(first.name); l.start = since;
			}
			return l;
		}
		// the engine tells it of its enabling and disabling (its own or its object's)
		internal void Enabled() { since = Time.time; }
		internal void Disabled() { foreach (var l in layers.Values) { l.state = l.shortState = 0; l.stateName = null; } }
		bool Known(AnimationClip c, int hash, int layer) => c != null && (StringToHash(c.name) == hash || StringToHash(GetLayerName(layer) + "." + c.name) == hash);
		AnimationClip ClipOf(Layer l, int layer) => runtimeAnimatorController?.clips.FirstOrDefault(c => c != null && (c.name == l.stateName || Known(c, l.state, layer)));
		void SetState(string stateName, int hash, int layer, float normalizedTime, bool fixedTime)
		{
			if (layer < 0) layer = 0;
			var l = L(layer);
			l.plays++;
			// an empty name (hash 0) plays the current state again; before any play, the default state (the controller's first clip)
			if (string.IsNullOrEmpty(stateName) && hash == 0)
			{
				if (l.state != 0) { stateName = l.stateName; hash = l.state; }
				else stateName = runtimeAnimatorController?.clips.FirstOrDefault()?.name;
			}
			if (stateName != null)
			{
				int dot = stateName.LastIndexOf('.');
				l.stateName = dot < 0 ? stateName : stateName.Substring(dot + 1);
				l.state = StringToHash(dot < 0 ? GetLayerName(layer) + "." + stateName : stateName);
				l.shortState = StringToHash(l.stateName);
			}
			else
			{
				l.stateName = runtimeAnimatorController?.clips.FirstOrDefault(c => Known(c, hash, layer))?.name;
				l.state = l.stateName == null ? hash : StringToHash(GetLayerName(layer) + "." + l.stateName);
				l.shortState = l.stateName == null ? hash : StringToHash(l.stateName);
			}
			float len = ClipOf(l, layer)?.length ?? 1f;
			float norm = float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
			l.start = Time.time - (fixedTime ? norm : norm * len) / Math.Max(1e-5f, Math.Abs(speed));
		}
		public void Play(string stateName) => SetState(stateName, 0, -1, float.NegativeInfinity, false);
		public void Play(string stateName, int layer) => SetState(stateName, 0, layer, float.NegativeInfinity, false);
		public void Play(string stateName, int layer, float normalizedTime) => SetState(stateName, 0, layer, normalizedTime, false);
		public void Play(int stateNameHash) => SetState(null, stateNameHash, -1, float.NegativeInfinity, false);
		public void Play(int stateNameHash, int layer) => SetState(null, stateNameHash, layer, float.NegativeInfinity, false);
		public void Play(int stateNameHash, int layer, float normalizedTime) => SetState(null, stateNameHash, layer, normalizedTime, false);
		public void PlayInFixedTime(string stateName) => SetState(stateName, 0, -1, 0f, true);
		public void PlayInFixedTime(string stateName, int layer) => SetState(stateName, 0, layer, 0f, true);
		public void PlayInFixedTime(string stateName, int layer, float fixedTime) => SetState(stateName, 0, layer, fixedTime, true);
		public void PlayInFixedTime(int stateNameHash) => SetState(null, stateNameHash, -1, 0f, true);
		public void PlayInFixedTime(int stateNameHash, int layer) => SetState(null, stateNameHash, layer, 0f, true);
		public void PlayInFixedTime(int stateNameHash, int layer, float fixedTime) => SetState(null, stateNameHash, layer, fixedTime, true);
		/// <summary>
		/// Every cross-fade here switches state at once and ignores the transition duration, where
		/// Unity blends the two states over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) => SetState(stateName, 0, -1, 0f, false);
		public void CrossFade(string stateName, float transitionDuration, int layer) => SetState(stateName, 0, layer, 0f, false);
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => SetState(stateName, 0, layer, normalizedTime, false);
		public void CrossFade(int stateHashName, float transitionDuration) => SetState(null, stateHashName, -1, 0f, false);
		public void CrossFade(int stateHashName, float transitionDuration, int layer) => SetState(null, stateHashName, layer, 0f, false);
		public void CrossFade(int stateHashName, float transitionDuration, int layer, float normalizedTime) => SetState(null, stateHashName, layer, normalizedTime, false);
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) => SetState(stateName, 0, -1, 0f, true);
		public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) => SetState(stateName, 0, layer, 0f, true);
		public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer, float fixedTime) => SetState(stateName, 0, layer, fixedTime, true);
		public void CrossFadeInFixedTime(int stateHashName, float transitionDuration) => SetState(null, stateHashName, -1, 0f, true);
		public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer) => SetState(null, stateHashName, layer, 0f, true);
		public void CrossFadeInFixedTime(int stateHashName, float transitionDuration, int layer, float fixedTime) => SetState(null, stateHashName, layer, fixedTime, true);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var l = Now(layerIndex);
			var clip = ClipOf(l, layerIndex);
			float len = clip?.length ?? 1f;
			float norm = len <= 0f ? 1f : (Time.time - l.start) * Math.Abs(speed) / len;
			bool loop = clip != null && (clip.isLooping || clip.wrapMode == WrapMode.Loop);
			return new AnimatorStateInfo { full = l.state, shortHash = l.shortState, norm = norm, len = len, spd = speed, looping = loop };
		}
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { var c = ClipOf(Now(layerIndex), layerIndex); return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { c = c } }; }
		public void GetCurrentAnimatorClipInfo(int layerIndex, List<AnimatorClipInfo> clips) { clips.Clear(); clips.AddRange(GetCurrentAnimatorClipInfo(layerIndex)); }
		// a controller whose states the start did not list is taken to have every state
		public bool HasState(int layerIndex, int stateID) => runtimeAnimatorController != null && (runtimeAnimatorController.clips.Count == 0 || runtimeAnimatorController.clips.Any(c => Known(c, stateID, layerIndex)));
		public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex;
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour { Behaviours(); return smbs.OfType<T>().ToArray(); }
		public void Rebind() { parameters.Clear(); layers.Clear(); }

		// this Animator's own copies of its controller's behaviours, made when the controller is first used
		void Behaviours()
		{
			if (smbsOf == runtimeAnimatorController) return;
			smbsOf = runtimeAnimatorController;
			smbs.Clear(); stateSmbs.Clear();
			if (smbsOf == null) return;
			foreach (var kv in smbsOf.behaviours)
			{
				var copies = kv.Value.Select(b => (StateMachineBehaviour)Instantiate(b)).ToArray();
				stateSmbs[kv.Key] = copies;
				smbs.AddRange(copies);
			}
		}
		StateMachineBehaviour[] On(string stateName) => stateName != null && stateSmbs.TryGetValue(stateName, out var b) ? b : new StateMachineBehaviour[0];
		/// <summary>One animator update (the engine loop calls it each frame): the behaviours of the states left, entered or playing.</summary>
		internal void Tick()
		{
			if (!isActiveAndEnabled || runtimeAnimatorController == null) return;
			Behaviours();
			if (smbs.Count == 0) return;
			foreach (var kv in layers.ToArray())
			{
				var l = kv.Value;
				if (l.entered != l.plays)
				{
					string left = l.enteredName;
					l.entered = l.plays; l.enteredName = l.stateName;
					foreach (var b in On(left)) b.OnStateExit(this, l.last, kv.Key);
					l.last = GetCurrentAnimatorStateInfo(kv.Key);
					foreach (var b in On(l.enteredName)) b.OnStateEnter(this, l.last, kv.Key);
				}
				else
				{
					l.last = GetCurrentAnimatorStateInfo(kv.Key);
					foreach (var b in On(l.enteredName)) b.OnStateUpdate(this, l.last, kv.Key);
				}
			}
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where it steps the animator by deltaTime; state
		/// times here follow Time.time alone.
		/// </summary>
		public void Update(float deltaTime) { }
	}
	public class Avatar : Object { public bool isValid => true; }
	public struct MatchTargetWeightMask { public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { } }

	public sealed class AnimationState
	{
		internal AnimationClip c; internal float start;
		public bool enabled { get; set; }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float time { get { return enabled ? (Time.time - start) * speed : 0f; } set { start = Time.time - value / Math.Max(1e-5f, speed); } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public float speed { get; set; } = 1f;
		public float length => c?.length ?? 1f;
		public AnimationClip clip => c;
		public string name { get; set; }
		public int layer { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		AnimationState S(string name) { if (name == null) return null; states.TryGetValue(name, out var s); return s; }
		public AnimationState this[string name] => S(name);
		public bool isPlaying => states.Values.Any(IsOn);
		bool IsOn(AnimationState s) => s.enabled && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever || (s.c != null && s.c.isLooping) || s.time < s.length);
		public bool IsPlaying(string name) { var s = S(name); return s != null && IsOn(s); }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { c = clip, name = newName, wrapMode = clip.wrapMode }; }
		/// <summary>
		/// The frame range is ignored and the whole clip is added.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
		public AnimationClip GetClip(string name) => S(name)?.c;
		public bool Play() => clip != null ? Play(clip.name) : false;
		public bool Play(PlayMode mode) => Play();
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			if (S(animation) == null && clip != null && clip.name == animation) AddClip(clip, animation);
			var s = S(animation); if (s == null) return false;
			// Any play here stops every state whatever the mode and layer, while in Unity
			// StopSameLayer stops only the states on the same layer.
			foreach (var o in states.Values) o.enabled = false;
			s.enabled = true; s.start = Time.time; return true;
		}
		/// <summary>
		/// No fade happens: the named state starts at once, as with Play.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);
		public void Stop() { foreach (var s in states.Values) s.enabled = false; }
		public void Stop(string name) { var s = S(name); if (s != null) s.enabled = false; }
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
	}
}
