// Stand-in for the Unity engine: Input. There is no device: it reports only what a caller set through EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
		public TouchType type { get; set; }
	}
	public class Gyroscope { public bool enabled { get; set; } public Vector3 gravity => Vector3.zero; }

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 mouse;
		internal static string typed = "";
		static readonly Gyroscope gyroscope = new Gyroscope();
		internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touchList = new Touch[0]; mouse = Vector3.zero; typed = ""; }
		internal static void EndFrame() { down.Clear(); up.Clear(); typed = ""; }
		internal static void SetKey(string key, bool pressed)
		{
			key = key.ToLowerInvariant();
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		/// <summary>
		/// Key codes are stored as "key:" plus the enum name, lowercased. So GetKey(KeyCode.A) and
		/// GetKey("a") read different entries, while in Unity both name the same key.
		/// </summary>
		internal static string Name(KeyCode k) { return "key:" + k; }

		public static bool GetKey(KeyCode key) => held.Contains(Name(key).ToLowerInvariant());
		public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key).ToLowerInvariant());
		/// <summary>
		/// An unknown name just gives false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) => held.Contains(name.ToLowerInvariant());
		public static bool GetKeyDown(string name) => down.Contains(name.ToLowerInvariant());
		public static bool GetMouseButton(int button) => GetKey((KeyCode)((int)KeyCode.Mouse0 + button));
		public static bool GetMouseButtonDown(int button) => GetKeyDown((KeyCode)((int)KeyCode.Mouse0 + button));
		public static Vector3 mousePosition => mouse;
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList.ToArray();
		public static Touch GetTouch(int index) => touchList[index];
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration => Vector3.zero;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36,
		Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
		LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand, LeftCommand, LeftWindows = 311, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
}
