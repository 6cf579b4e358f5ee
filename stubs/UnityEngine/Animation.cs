// Stand-in for the Unity engine: Animator, Animation and their data. Animator keeps its parameters and the state set by Play/CrossFade; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool isLooping { get; set; }
		public bool legacy { get; set; }
		public bool empty => false;
		public Vector3 averageSpeed { get; set; }
		[NonSerialized] internal List<AnimationEvent> evts = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return evts.ToArray(); } set { evts = new List<AnimationEvent>(value ?? new AnimationEvent[0]); } }
		public void AddEvent(AnimationEvent evt) { evts.Add(evt); }
		public void SampleAnimation(GameObject go, float time) { }
	}
	public sealed class AnimationEvent
	{
		public string functionName { get; set; } = "";
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public float time { get; set; }
		public AnimationState animationState => null;
		public AnimatorStateInfo animatorStateInfo => default(AnimatorStateInfo);
		public AnimatorClipInfo animatorClipInfo => default(AnimatorClipInfo);
	}

	public class RuntimeAnimatorController : Object
	{
		[NonSerialized] internal List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationClip[] animationClips { get { return clips.ToArray(); } set { clips = new List<AnimationClip>(value ?? new AnimationClip[0]); } }
	}
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; if (controller != null) clips = new List<AnimationClip>(controller.clips); }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		[NonSerialized] Dictionary<string, AnimationClip> over = new Dictionary<string, AnimationClip>();
		public AnimationClip this[string name] { get { return over.TryGetValue(name, out var c) ? c : clips.FirstOrDefault(x => x.name == name); } set { over[name] = value; } }
		public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
		public int overridesCount => over.Count;
	}

	public struct AnimatorStateInfo
	{
		internal int full, shortHash, tag; internal float norm, len, spd; internal bool looping;
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == full || h == shortHash; }
		public bool IsTag(string tag) => Animator.StringToHash(tag) == this.tag;
		public int fullPathHash => full;
		public int nameHash => full;
		public int shortNameHash => shortHash;
		public float normalizedTime => norm;
		public float length => len;
		public float speed => spd;
		public float speedMultiplier => 1f;
		public int tagHash => tag;
		public bool loop => looping;
	}
	public struct AnimatorClipInfo
	{
		internal AnimationClip c;
		public AnimationClip clip => c;
		public float weight => c == null ? 0f : 1f;
	}
	public struct AnimatorTransitionInfo
	{
		public bool IsName(string name) => false;
		public bool IsUserName(string name) => false;
		public float normalizedTime => 0f;
		public bool anyState => false;
	}
	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public int nameHash => Animator.StringToHash(name);
		public AnimatorControllerParameterType type { get; set; }
		public float defaultFloat { get; set; }
		public int defaultInt { get; set; }
		public bool defaultBool { get; set; }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public class Animator : Behaviour
	{
		class Layer { public int state, shortState; public string stateName; public float start, weight = 1f; }
		[NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
		[NonSerialized] List<StateMachineBehaviour> smbs = new List<StateMachineBehaviour>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public bool applyRootMotion { get; set; }
		public bool keepAnimatorControllerStateOnDisable { get; set; }
		public bool fireEvents { get; set; } = true;
		public bool logWarnings { get; set; } = true;
		public bool isInitialized => runtimeAnimatorController != null;
		public bool hasBoundPlayables => false;
		public bool isHuman => false;
		public float playbackTime { get; set; }
		public Vector3 deltaPosition => Vector3.zero;
		public Quaternion deltaRotation => Quaternion.identity;
		public Vector3 velocity => Vector3.zero;
		public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public int layerCount => Math.Max(1, layers.Count == 0 ? 1 : layers.Keys.Max() + 1);
		public int parameterCount => parameters.Count;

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
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
		public void SetFloat(int id, float value, float dampTime, float deltaTime) => SetFloat(id, value);
		public float GetFloat(string name) => Get(StringToHash(name), 0f);
		public float GetFloat(int id) => Get(id, 0f);
		public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => parameters[id] = value;
		public int GetInteger(string name) => Get(StringToHash(name), 0);
		public int GetInteger(int id) => Get(id, 0);
		public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => parameters[id] = value;
		public bool GetBool(string name) => Get(StringToHash(name), false);
		public bool GetBool(int id) => Get(id, false);
		public void SetTrigger(string name) => parameters[StringToHash(name)] = true;
		public void SetTrigger(int id) => parameters[id] = true;
		public void ResetTrigger(string name) => parameters[StringToHash(name)] = false;
		public void ResetTrigger(int id) => parameters[id] = false;
		public bool IsParameterControlledByCurve(string name) => false;

		Layer L(int layer) { if (!layers.TryGetValue(layer, out var l)) layers[layer] = l = new Layer(); return l; }
		bool Known(AnimationClip c, int hash, int layer) => c != null && (StringToHash(c.name) == hash || StringToHash(GetLayerName(layer) + "." + c.name) == hash);
		AnimationClip ClipOf(Layer l, int layer) => runtimeAnimatorController?.clips.FirstOrDefault(c => c != null && (c.name == l.stateName || Known(c, l.state, layer)));
		void SetState(string stateName, int hash, int layer, float normalizedTime, bool fixedTime)
		{
			if (layer < 0) layer = 0;
			var l = L(layer);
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
			var l = L(layerIndex);
			var clip = ClipOf(l, layerIndex);
			float len = clip?.length ?? 1f;
			float norm = len <= 0f ? 1f : (Time.time - l.start) * Math.Abs(speed) / len;
			bool loop = clip != null && (clip.isLooping || clip.wrapMode == WrapMode.Loop);
			return new AnimatorStateInfo { full = l.state, shortHash = l.shortState, norm = norm, len = len, spd = speed, looping = loop };
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) => default(AnimatorTransitionInfo);
		public bool IsInTransition(int layerIndex) => false;
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { var c = ClipOf(L(layerIndex), layerIndex); return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { c = c } }; }
		public void GetCurrentAnimatorClipInfo(int layerIndex, List<AnimatorClipInfo> clips) { clips.Clear(); clips.AddRange(GetCurrentAnimatorClipInfo(layerIndex)); }
		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
		// a controller whose states the start did not list is taken to have every state
		public bool HasState(int layerIndex, int stateID) => runtimeAnimatorController != null && (runtimeAnimatorController.clips.Count == 0 || runtimeAnimatorController.clips.Any(c => Known(c, stateID, layerIndex)));
		public float GetLayerWeight(int layerIndex) => L(layerIndex).weight;
		public void SetLayerWeight(int layerIndex, float weight) => L(layerIndex).weight = weight;
		public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex;
		public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
		public T GetBehaviour<T>() where T : StateMachineBehaviour => smbs.OfType<T>().FirstOrDefault();
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour => smbs.OfType<T>().ToArray();
		public void Rebind() { parameters.Clear(); layers.Clear(); }
		public void Update(float deltaTime) { }
		public void StopPlayback() { }
		public void StartPlayback() { }
		public void WriteDefaultValues() { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { }
		public void SetLookAtWeight(float weight) { }
		public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime) { }
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;
	}
	public class Avatar : Object { public bool isValid => true; public bool isHuman => false; }
	public enum AvatarTarget { Root = 0, Body = 1, LeftFoot = 2, RightFoot = 3, LeftHand = 4, RightHand = 5 }
	public struct MatchTargetWeightMask { public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { } }
	public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18 }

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
		public AnimationBlendMode blendMode { get; set; }
	}
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public sealed class Animation : Behaviour, IEnumerable
	{
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }
		public Bounds localBounds { get; set; }
		AnimationState S(string name) { if (name == null) return null; states.TryGetValue(name, out var s); return s; }
		public AnimationState this[string name] => S(name);
		public bool isPlaying => states.Values.Any(IsOn);
		bool IsOn(AnimationState s) => s.enabled && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong || s.wrapMode == WrapMode.ClampForever || (s.c != null && s.c.isLooping) || s.time < s.length);
		public bool IsPlaying(string name) { var s = S(name); return s != null && IsOn(s); }
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { c = clip, name = newName, wrapMode = clip.wrapMode }; }
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
		public void RemoveClip(string clipName) { states.Remove(clipName); }
		public void RemoveClip(AnimationClip clip) { foreach (var k in states.Where(kv => kv.Value.c == clip).Select(kv => kv.Key).ToArray()) states.Remove(k); }
		public int GetClipCount() => states.Count;
		public AnimationClip GetClip(string name) => S(name)?.c;
		public bool Play() => clip != null ? Play(clip.name) : false;
		public bool Play(PlayMode mode) => Play();
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			if (S(animation) == null && clip != null && clip.name == animation) AddClip(clip, animation);
			var s = S(animation); if (s == null) return false;
			foreach (var o in states.Values) o.enabled = false;
			s.enabled = true; s.start = Time.time; return true;
		}
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);
		public void Blend(string animation) => Play(animation);
		public void Blend(string animation, float targetWeight, float fadeLength) => Play(animation);
		public AnimationState PlayQueued(string animation) { Play(animation); return S(animation); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return S(animation); }
		public void Stop() { foreach (var s in states.Values) s.enabled = false; }
		public void Stop(string name) { var s = S(name); if (s != null) s.enabled = false; }
		public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
		public void Rewind(string name) { var s = S(name); if (s != null) s.time = 0f; }
		public void Sample() { }
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
	}
}
