using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small shared helpers of the screens: number and time formatting, greying and colouring of UI
/// objects, tweens, screen quality and a few table look-ups.
/// </summary>
public static class Func
{
	#region 数字

	/// <summary>
	/// A number (or its text) for display. unit is the count of decimals kept, e.g. 6.5 with 2
	/// gives "6.50" and with 0 gives "7"; -1 keeps the value as it is.
	/// </summary>
	public static string Obj2StringNumber(this object obj, int unit = 0)
	{
		double value = ToDouble(obj);
		if (unit < 0)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		return value.ToString("F" + unit, CultureInfo.InvariantCulture);
	}

	static double ToDouble(object obj)
	{
		if (obj is IConvertible && !(obj is string))
		{
			return Convert.ToDouble(obj, CultureInfo.InvariantCulture);
		}
		return double.Parse(obj.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Text to int; text that is not a number gives 0.
	/// </summary>
	public static int str2NumberInt(this string str, NumberStyles style = NumberStyles.Integer)
	{
		int value;
		int.TryParse(str, style, CultureInfo.InvariantCulture, out value);
		return value;
	}

	/// <summary>
	/// Text to float; text that is not a number gives 0.
	/// </summary>
	public static float str2NumberFloat(string str, NumberStyles style = NumberStyles.Float | NumberStyles.AllowThousands)
	{
		float value;
		float.TryParse(str, style, CultureInfo.InvariantCulture, out value);
		return value;
	}

	/// <summary>
	/// Large amounts with a unit: from 100000 on in thousands ("K"), from 100000000 on in millions
	/// ("M"), rounded down. With isUnit false, or below 100000, the plain number.
	/// </summary>
	public static string NumAddUint(this object num, bool isUnit = true)
	{
		return NumAddUintComm(ToDouble(num), isUnit, 0, false);
	}

	/// <summary>
	/// Like NumAddUint, with thousands separators and comma decimals on a shortened value,
	/// e.g. 1234567 with comma 1 gives "1,234.5K".
	/// </summary>
	public static string NumAddUintComm(double num, bool isUnit = false, int comma = 0)
	{
		return NumAddUintComm(num, isUnit, comma, true);
	}

	static string NumAddUintComm(double num, bool isUnit, int comma, bool group)
	{
		string unitName = string.Empty;
		double value = num;
		if (isUnit && Math.Abs(num) >= 100000000)
		{
			value = num / 1000000;
			unitName = "M";
		}
		else if (isUnit && Math.Abs(num) >= 100000)
		{
			value = num / 1000;
			unitName = "K";
		}
		if (unitName.Length == 0)
		{
			return Math.Floor(num).ToString(group ? "N0" : "F0", CultureInfo.InvariantCulture);
		}
		double scale = Math.Pow(10, comma);
		value = Math.Floor(value * scale) / scale;
		return value.ToString((group ? "N" : "F") + comma, CultureInfo.InvariantCulture) + unitName;
	}

	/// <summary>
	/// A number sent as text, shown like NumAddUint.
	/// </summary>
	public static string NumbStr2String(string str)
	{
		return NumAddUint(double.Parse(str, CultureInfo.InvariantCulture), true);
	}

	/// <summary>
	/// "owned/needed" for a cost; the owned part is coloured when it is below the need, and shown
	/// as max+"+" when it is above max.
	/// </summary>
	public static string FormatItemNum(long has, long need, long max = long.MaxValue, string color = "red")
	{
		string hasStr = has > max ? max + "+" : has.ToString();
		if (has < need)
		{
			hasStr = "<color=" + color + ">" + hasStr + "</color>";
		}
		return hasStr + "/" + need;
	}

	/// <summary>
	/// Display length of a name: a CJK or other wide character counts 2, any other character 1,
	/// so "2~6 Chinese characters or 4~12 letters" is one limit.
	/// </summary>
	public static int GetLength(string str)
	{
		int length = 0;
		for (int i = 0; i < str.Length; i++)
		{
			length += str[i] > 0xff ? 2 : 1;
		}
		return length;
	}

	/// <summary>
	/// A mainland mobile number: 11 digits starting 13 to 19.
	/// </summary>
	public static bool isMobile(string txt)
	{
		return Regex.IsMatch(txt, @"^1[3456789]{1}\d{9}$");
	}

	#endregion

	#region 时间

	/// <summary>
	/// Seconds as a duration. Formats: "h:m:s", "h:m", "d h:m:s" (fill pads each field to two
	/// digits, e.g. 3700 gives "1:1:40" or "01:01:40"), "xx:xx:xx" (always padded hours),
	/// "xx:xx" (padded minutes:seconds), "d/h/m/s" (the largest two units, e.g. "1d2h"), "about"
	/// (the largest unit only, e.g. "5m"). unit adds the unit letters to the colon formats.
	/// </summary>
	public static string dateFormat(string format, long time, bool fill = false, bool unit = false)
	{
		if (time < 0) time = 0;
		long d = time / 86400;
		long h = time % 86400 / 3600;
		long m = time % 3600 / 60;
		long s = time % 60;
		switch (format)
		{
			case "xx:xx:xx":
				return Pad(time / 3600) + ":" + Pad(m) + ":" + Pad(s);
			case "xx:xx":
				return Pad(time / 60) + ":" + Pad(s);
			case "h:m:s":
				return Field(time / 3600, fill, unit ? "h" : "") + ":" + Field(m, fill, unit ? "m" : "") + ":" + Field(s, fill, unit ? "s" : "");
			case "h:m":
				return Field(time / 3600, fill, unit ? "h" : "") + ":" + Field(m, fill, unit ? "m" : "");
			case "d h:m:s":
				return Field(d, false, unit ? "d" : "") + " " + Field(h, fill, unit ? "h" : "") + ":" + Field(m, fill, unit ? "m" : "") + ":" + Field(s, fill, unit ? "s" : "");
			case "d/h/m/s":
				if (d > 0) return d + "d" + h + "h";
				if (h > 0) return h + "h" + m + "m";
				if (m > 0) return m + "m" + s + "s";
				return s + "s";
			case "about":
				if (d > 0) return d + "d";
				if (h > 0) return h + "h";
				if (m > 0) return m + "m";
				return s + "s";
		}
		return time.ToString();
	}

	static string Pad(long value)
	{
		return value.ToString("00");
	}

	static string Field(long value, bool fill, string unitName)
	{
		return (fill ? Pad(value) : value.ToString()) + unitName;
	}

	/// <summary>
	/// Long durations in days and hours, e.g. 90000 gives "1d1h".
	/// </summary>
	public static string dateFormatDay(long time)
	{
		if (time < 0) time = 0;
		return time / 86400 + "d" + time % 86400 / 3600 + "h";
	}

	/// <summary>
	/// Local time of a unix timestamp in seconds.
	/// </summary>
	public static DateTime GetDateTime(long timeStamp)
	{
		return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
	}

	/// <summary>
	/// Local time of a unix timestamp in seconds, given as text.
	/// </summary>
	public static DateTime GetTime(string timeStamp)
	{
		return GetDateTime(long.Parse(timeStamp, CultureInfo.InvariantCulture));
	}

	public static DateTime StampToDateTime(string timeStamp)
	{
		return GetTime(timeStamp);
	}

	/// <summary>
	/// Unix timestamp in seconds of a local time.
	/// </summary>
	public static long ConvertDateTime2Long(DateTime time)
	{
		return new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Local)).ToUnixTimeSeconds();
	}

	public static int DateTimeToStamp(DateTime time)
	{
		return (int)ConvertDateTime2Long(time);
	}

	/// <summary>
	/// The timestamp of the last midnight before the server's current time (local time zone).
	/// </summary>
	public static long GetServerUnixTimestamp()
	{
		return ConvertDateTime2Long(GetDateTime(Singleton.Instance.curServerTime).Date);
	}

	/// <summary>
	/// Short day name, Monday first.
	/// </summary>
	public static string Week2String(DayOfWeek day)
	{
		return CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedDayName(day);
	}

	#endregion

	#region 界面

	static Dictionary<Graphic, Color> greyColors = new Dictionary<Graphic, Color>();

	/// <summary>
	/// Greys a UI object with the shared grey material of GrayImage, or takes it off again. It only
	/// changes the look; clicks still arrive. isChildren includes the images below obj, isText
	/// also the texts.
	/// </summary>
	public static void SetGrey(this GameObject obj, bool isGrey = true, bool isChildren = false, bool isText = false)
	{
		if (obj == null) return;
		Image[] images = isChildren ? obj.GetComponentsInChildren<Image>(true) : obj.GetComponents<Image>();
		for (int i = 0; i < images.Length; i++)
		{
			images[i].material = isGrey ? GrayImage.GetGray(images[i]) : null;
		}
		if (!isText) return;
		Text[] texts = isChildren ? obj.GetComponentsInChildren<Text>(true) : obj.GetComponents<Text>();
		for (int i = 0; i < texts.Length; i++)
		{
			// Texts are tinted grey; their own colour is kept to put back.
			if (isGrey)
			{
				if (!greyColors.ContainsKey(texts[i]))
				{
					greyColors.Add(texts[i], texts[i].color);
					texts[i].color = Color.gray;
				}
			}
			else if (greyColors.ContainsKey(texts[i]))
			{
				texts[i].color = greyColors[texts[i]];
				greyColors.Remove(texts[i]);
			}
		}
	}

	/// <summary>
	/// Puts obj and everything below it on layer.
	/// </summary>
	public static void SetGameObjectLayer(this GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetGameObjectLayer(child.gameObject, layer);
		}
	}

	/// <summary>
	/// 0xRRGGBBAA to a colour, e.g. 0x80 is black at half alpha.
	/// </summary>
	public static Color32 UInt32ToColor(uint color)
	{
		return new Color32((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);
	}

	/// <summary>
	/// A colour given as a number or as hex text ("ff0000ff", "#ff0000ff", "0xff0000ff"), RRGGBBAA.
	/// </summary>
	public static Color Obj2Color(object obj)
	{
		uint value;
		if (obj is string)
		{
			string hex = ((string)obj).TrimStart('#');
			if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
			{
				hex = hex.Substring(2);
			}
			value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		}
		else
		{
			value = Convert.ToUInt32(obj, CultureInfo.InvariantCulture);
		}
		Color32 c = UInt32ToColor(value);
		return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	/// <summary>
	/// Colours the Graphic (Text, Image) on obj with 0xRRGGBBAA.
	/// </summary>
	public static void SetColor(GameObject obj, uint color)
	{
		Graphic graphic = obj.GetComponent<Graphic>();
		if (graphic != null)
		{
			graphic.color = Obj2Color(color);
		}
	}

	/// <summary>
	/// Tweens a value from from to to on obj, calling the method onUpdate of obj with each value
	/// and onComplete at the end.
	/// </summary>
	public static void TweenValueTo(GameObject obj, float from, float to, float time, float delay, string onUpdate, string onComplete)
	{
		iTween.ValueTo(obj, iTween.Hash("from", from, "to", to, "time", time, "delay", delay,
			"onupdate", onUpdate, "oncomplete", onComplete));
	}

	/// <summary>
	/// Moves obj to the local position pos, then calls onComplete on target.
	/// </summary>
	public static void TweenTo(GameObject obj, float delay, float time, Vector2 pos, string onComplete, GameObject target)
	{
		iTween.MoveTo(obj, iTween.Hash("position", new Vector3(pos.x, pos.y, 0), "islocal", true, "delay", delay,
			"time", time, "oncomplete", onComplete, "oncompletetarget", target));
	}

	/// <summary>
	/// The screen quality chosen, 0 (high) to 3 (low).
	/// </summary>
	public static int screenQuality;

	/// <summary>
	/// Sets and saves the screen quality; values past 3 wrap round to 0. Returns the quality set.
	/// </summary>
	public static int SetScreenQuality(int index)
	{
		screenQuality = index % 4;
		PlayerPrefs.SetInt("ScreenQuality", screenQuality);
		return screenQuality;
	}

	#endregion

	#region 数据

	/// <summary>
	/// Name colours by quality, from BaseIDSet.COLOR; quality 0 is white.
	/// </summary>
	public static Color[] getPetColor()
	{
		string[] colors = BaseIDSet.COLOR;
		Color[] result = new Color[colors.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			result[i] = string.IsNullOrEmpty(colors[i]) ? Color.white : Obj2Color(colors[i] + "ff");
		}
		return result;
	}

	public static Color[] GotoPetColor()
	{
		return getPetColor();
	}

	/// <summary>
	/// Rich-text colours ("#rrggbb") by quality, from BaseIDSet.COLOR; quality 0 is white.
	/// </summary>
	public static string[] PetNameColor()
	{
		string[] colors = BaseIDSet.COLOR;
		string[] result = new string[colors.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			result[i] = "#" + (string.IsNullOrEmpty(colors[i]) ? "ffffff" : colors[i]);
		}
		return result;
	}

	/// <summary>
	/// PlayerPrefs key of the saved login session key.
	/// </summary>
	public static string GetGamePrefsSessionKey()
	{
		return GamePrefs.SessionKey.ToString();
	}

	/// <summary>
	/// Resources path of the icon of an award entry, e.g. ("i", "1001").
	/// </summary>
	public static string GetURL_Ico(string type, string id)
	{
		styleCell cell = Singleton.Instance.func.getStyleCell(type, int.Parse(id));
		return cell == null ? string.Empty : cell.urlPic;
	}

	/// <summary>
	/// Award entries with the career ones of other careers left out. "award-career" entries stay,
	/// without the tag, only for the main hero's career; untagged entries stay as they are. With
	/// career 2, "e_5-1,e_6-2,i_3:1" gives e_6 and i_3:1.
	/// </summary>
	public static List<string> GetAwardSubEquipList(string strAward)
	{
		List<string> result = new List<string>();
		string[] awards = StringExtensions.ToArray(strAward, ',', true, true);
		string career = DataPort.pet.GetRoleMain().BasePet.career.ToString();
		for (int i = 0; i < awards.Length; i++)
		{
			string[] tmp = StringExtensions.ToArray(awards[i], '-', true, true);
			if (tmp.Length > 1)
			{
				if (tmp[1].Equals(career))
				{
					result.Add(tmp[0]);
				}
			}
			else
			{
				result.Add(awards[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// GetAwardSubEquipList joined with ','.
	/// </summary>
	public static string GetAwardSubEquipString(string strAward)
	{
		return string.Join(",", GetAwardSubEquipList(strAward).ToArray());
	}

	/// <summary>
	/// The privileges of a VIP level, one per line, from the info of its base_vip_power row. With
	/// showAll false only the lines that the row of baseVip lacks are given, i.e. what is new.
	/// </summary>
	public static string VipInfo(Base_vip vip, Base_vip baseVip, bool showAll = true)
	{
		string[] lines = GetVipPowerInfo(vip.lv);
		List<string> old = new List<string>(baseVip == null || showAll ? new string[0] : GetVipPowerInfo(baseVip.lv));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < lines.Length; i++)
		{
			if (old.Contains(lines[i])) continue;
			sb.Append(lines[i]).Append('\n');
		}
		return sb.ToString();
	}

	static string[] GetVipPowerInfo(int lv)
	{
		Base_vip_power power = DB.DBManager.I.DBH.SelectDB<Base_vip_power>("base_vip_power").Find(d => d.lv == lv);
		if (power == null || power.info == null) return new string[0];
		return power.info.ToArray('\n', true);
	}

	#endregion
}
