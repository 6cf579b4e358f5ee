// Stand-in for the native platform SDK's utility class com.pelsalio.starutil.StarUtil. There is no device:
// meta values come from the start's settings (Meta), device calls answer plain values that can be set,
// notifications do nothing, and the native signatures (not in the source) answer an empty signature.
using System.Collections.Generic;
using UnityEngine;

namespace com.pelsalio.starutil
{
	public static class StarUtil
	{
		/// <summary>The app's meta data by section and key, filled by the start from its settings file.</summary>
		public static readonly Dictionary<string, Dictionary<string, string>> Meta = new Dictionary<string, Dictionary<string, string>>();

		public static int VersionCode = 1;
		public static string TelcomOper = "none";
		public static string Network = "wifi";
		public static string LocaleCoinMark = string.Empty;
		public static bool SilentMode;
		/// <summary>The last text given to SetPrimaryClip.</summary>
		public static string PrimaryClip;

		/// <summary>The value of the key, or "[key]" (the unfilled placeholder) when the settings have none.</summary>
		public static string GetMeta(string section, string key)
		{
			Dictionary<string, string> values;
			string value;
			if (Meta.TryGetValue(section, out values) && values.TryGetValue(key, out value) && value != null)
				return value;
			return "[" + key + "]";
		}

		public static int GetVersionCode() { return VersionCode; }
		public static string GetDeviceId() { return SystemInfo.deviceUniqueIdentifier; }
		public static string GetTelcomOper() { return TelcomOper; }
		public static string GetSystemHardward() { return SystemInfo.deviceModel; }
		public static string GetSystemSoftware() { return SystemInfo.operatingSystem; }
		/// <summary>"name|width*height", as DeviceInfo splits it.</summary>
		public static string GetResolution() { return SystemInfo.deviceName + "|" + Screen.width + "*" + Screen.height; }
		public static string GetNetwork() { return Network; }
		public static string GetLocaleCoinMark() { return LocaleCoinMark; }
		public static bool IsSilentMode() { return SilentMode; }
		public static void SetPrimaryClip(string content) { PrimaryClip = content; }

		public static void SetNotification(int id, long delaySeconds, string title, string content, string icon, string smallIcon, string color) { }
		public static void CancelAllNotification() { }

		/// <summary>The signing is native code that is not in the source: the signature is empty.</summary>
		public static string Sign(string text) { return string.Empty; }
		public static string Sign2(string text) { return string.Empty; }
	}
}
