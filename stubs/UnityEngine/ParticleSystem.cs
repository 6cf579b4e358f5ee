// Stand-in for the Unity engine: ParticleSystem. It keeps its settings and its play state over time; no particle is simulated or drawn.
using System;

namespace UnityEngine
{
	public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
	public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
	public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
	public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

	public sealed class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }
		public Vector3 pivot { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; this.constant = constantMin = constantMax = constant; curveMultiplier = 1f; }
			public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constant = constantMax = max; constantMin = min; curveMultiplier = 1f; }
			public ParticleSystemCurveMode mode { get; set; }
			public float constant { get; set; }
			public float constantMin { get; set; }
			public float constantMax { get; set; }
			public float curveMultiplier { get; set; }
			/// <summary>
			/// Returns constant whatever the time and mode; Unity samples the curve in the Curve
			/// and TwoCurves modes, and this stub keeps no curve to sample.
			/// </summary>
			public float Evaluate(float time) => constant;
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}
		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { mode = 0; this.color = colorMin = colorMax = color; }
			public MinMaxGradient(Color min, Color max) { mode = 0; color = colorMax = max; colorMin = min; }
			public int mode { get; set; }
			public Color color { get; set; }
			public Color colorMin { get; set; }
			public Color colorMax { get; set; }
			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public float duration { get { return ps.dur; } set { ps.dur = value; } }
			public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
			public MinMaxCurve startDelay { get { return ps.delay; } set { ps.delay = value; } }
			public MinMaxCurve startLifetime { get { return ps.life; } set { ps.life = value; } }
			public MinMaxCurve startSize { get { return ps.size; } set { ps.size = value; } }
			public ParticleSystemScalingMode scalingMode { get { return ps.scaling; } set { ps.scaling = value; } }
		}
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public bool enabled { get { return ps.emit; } set { ps.emit = value; } }
		}

		internal float dur = 5f, simSpeed = 1f;
		internal bool loopValue = true, playOnAwakeValue = true, emit = true;
		internal MinMaxCurve delay = 0f, life = 5f, speedValue = 5f, size = 1f, rot = 0f, gravity = 0f, rate = 10f;
		internal MinMaxGradient color = Color.white;
		internal int maxParticlesValue = 1000;
		internal ParticleSystemScalingMode scaling = ParticleSystemScalingMode.Local;
		internal ParticleSystemSimulationSpace space;
		internal ParticleSystemStopAction stopActionValue;
		[NonSerialized] float started = -1f, stopped = -1f, pausedTime = -1f;

		public MainModule main => new MainModule(this);
		public float duration => dur;
		public bool loop { get { return loopValue; } set { loopValue = value; } }
		public float startDelay { get { return delay.constant; } set { delay = value; } }
		public float startLifetime { get { return life.constant; } set { life = value; } }
		public float startSize { get { return size.constant; } set { size = value; } }
		public bool enableEmission { get { return emit; } set { emit = value; } }
		public float emissionRate { get { return rate.constant; } set { rate = value; } }

		float Elapsed => started < 0f ? 0f : ((pausedTime >= 0f ? pausedTime : Time.time) - started) * simSpeed - delay.constant;
		public float time
		{
			get { float e = Math.Max(0f, Elapsed); return loopValue && dur > 0f ? e % dur : Math.Min(e, dur); }
			set { started = Time.time - (value + delay.constant) / Math.Max(1e-5f, simSpeed); }
		}
		public bool isPlaying => started >= 0f && pausedTime < 0f && stopped < 0f && (loopValue || Elapsed < dur);
		public bool isPaused => pausedTime >= 0f;
		public bool isStopped => !isPlaying && !isPaused;
		ParticleSystem[] Subtree(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Subtree(withChildren)) { if (p.pausedTime >= 0f) { p.started += Time.time - p.pausedTime; p.pausedTime = -1f; } else if (!p.isPlaying) p.started = Time.time; p.stopped = -1f; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
		/// <summary>
		/// stopBehavior is ignored. With StopEmittingAndClear, Unity removes the particles at once,
		/// so IsAlive turns false. Here IsAlive stays true until duration plus start lifetime have
		/// passed since the start: with duration 5 and lifetime 5, a system stopped at 2 s is alive
		/// until 10 s.
		/// </summary>
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { foreach (var p in Subtree(withChildren)) { p.stopped = Time.time; p.pausedTime = -1f; } }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in Subtree(withChildren)) if (p.isPlaying) p.pausedTime = Time.time; }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }
		public void Simulate(float t) => Simulate(t, true, true);
		public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
		public void Simulate(float t, bool withChildren, bool restart) => Simulate(t, withChildren, restart, true);
		public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
		{
			foreach (var p in Subtree(withChildren))
			{
				float already = restart || p.started < 0f ? 0f : Math.Max(0f, p.Elapsed);
				p.time = already + t; p.pausedTime = Time.time; p.stopped = -1f;
			}
		}
		public void Emit(int count) { }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren)
		{
			foreach (var p in Subtree(withChildren))
				if (p.started >= 0f && (p.loopValue && p.stopped < 0f || p.Elapsed < p.dur + p.life.constant)) return true;
			return false;
		}
		internal void AwakeFromHost() { if (playOnAwakeValue && !isPlaying) { started = Time.time; stopped = -1f; pausedTime = -1f; } }
	}
}
