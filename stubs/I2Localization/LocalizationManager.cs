// Stand-in for I2 Localization (I2.Loc): LocalizationManager and the language sources its terms come from.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	// Terms by language code, and the assets that translated objects are looked up in. Filled through SetTerm/Assets.
	public class LanguageSourceData
	{
		readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
		public readonly List<Object> Assets = new List<Object>();
		public readonly List<string> LanguageCodes = new List<string>();

		public void SetTerm(string languageCode, string term, string translation)
		{
			Dictionary<string, string> terms;
			if (!languages.TryGetValue(languageCode, out terms))
			{
				languages[languageCode] = terms = new Dictionary<string, string>();
				LanguageCodes.Add(languageCode);
			}
			terms[term] = translation;
		}

		public bool TryGetTranslation(string term, string languageCode, out string translation)
		{
			Dictionary<string, string> terms;
			translation = null;
			return languageCode != null && languages.TryGetValue(languageCode, out terms) && terms.TryGetValue(term, out translation);
		}
	}

	public static class LocalizationManager
	{
		public static readonly List<LanguageSourceData> Sources = new List<LanguageSourceData>();

		static string currentLanguageCode;

		// Until one is set, the first language of the first source that has any.
		public static string CurrentLanguageCode
		{
			get
			{
				if (currentLanguageCode != null) return currentLanguageCode;
				foreach (var s in Sources) if (s.LanguageCodes.Count > 0) return s.LanguageCodes[0];
				return null;
			}
			set { currentLanguageCode = value; }
		}

		public static void AddSource(LanguageSourceData source) { if (!Sources.Contains(source)) Sources.Add(source); }

		// The term's text in the current language, or null when no source has it.
		public static string GetTranslation(string Term)
		{
			string text;
			foreach (var s in Sources) if (s.TryGetTranslation(Term, CurrentLanguageCode, out text)) return text;
			return null;
		}

		public static string GetTermTranslation(string Term) { return GetTranslation(Term); }

		// The asset of that name from the given source (or any source), else from Resources.
		public static T GetTranslatedObject<T>(string objectName, LanguageSourceData source = null) where T : Object
		{
			if (string.IsNullOrEmpty(objectName)) return null;
			foreach (var s in source == null ? Sources : new List<LanguageSourceData> { source })
				foreach (var a in s.Assets)
					if (a is T t && a.name == objectName) return t;
			return Resources.Load<T>(objectName);
		}
	}
}
