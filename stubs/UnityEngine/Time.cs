// Stand-in for the Unity engine: Time, advanced by the player loop of EngineHost.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float smoothDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static bool inFixedTimeStep { get; internal set; }
		internal static float levelLoadTime;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt; realtimeSinceStartup += dt;
			// deltaTime is not clamped to maximumDeltaTime, and fixedTime simply equals time,
			// unlike Unity, which clamps deltaTime and steps fixedTime by fixedDeltaTime.
			deltaTime = dt * timeScale; time += deltaTime; fixedTime = time;
			smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
		}
		internal static void ResetAll()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = smoothDeltaTime = levelLoadTime = 0f;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
