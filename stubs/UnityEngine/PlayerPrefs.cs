// Stand-in for Unity 4's UnityEngine.PlayerPrefs: a text file, named by the UNITY_PREFS_PATH environment variable
// (PlayerPrefs.txt in the working folder otherwise), read at first use and written by Save() and on quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private static Dictionary<string, object> sValues;

		private static string GetPath()
		{
			string lPath = Environment.GetEnvironmentVariable("UNITY_PREFS_PATH");
			return string.IsNullOrEmpty(lPath) ? "PlayerPrefs.txt" : lPath;
		}

		private static Dictionary<string, object> GetValues()
		{
			if(sValues != null) { return sValues; }
			sValues = new Dictionary<string, object>();
			string lPath = GetPath();
			if(!File.Exists(lPath)) { return sValues; }
			foreach(string lLine in File.ReadAllLines(lPath, Encoding.UTF8))
			{
				string[] lParts = lLine.Split('\t');
				if(lParts.Length != 3) { continue; }
				string lKey = Unescape(lParts[1]);
				switch(lParts[0])
				{
				case "int": sValues[lKey] = int.Parse(lParts[2], CultureInfo.InvariantCulture); break;
				case "float": sValues[lKey] = float.Parse(lParts[2], CultureInfo.InvariantCulture); break;
				default: sValues[lKey] = Unescape(lParts[2]); break;
				}
			}
			return sValues;
		}

		private static string Escape(string iText)
		{
			return iText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string iText)
		{
			StringBuilder lBuilder = new StringBuilder();
			for(int i = 0; i < iText.Length; i++)
			{
				char lChar = iText[i];
				if(lChar == '\\' && i + 1 < iText.Length)
				{
					char lNext = iText[++i];
					lChar = lNext == 't' ? '\t' : lNext == 'n' ? '\n' : lNext == 'r' ? '\r' : lNext;
				}
				lBuilder.Append(lChar);
			}
			return lBuilder.ToString();
		}

		private static T Get<T>(string iKey, T iDefault)
		{
			object lValue;
			return GetValues().TryGetValue(iKey, out lValue) && lValue is T ? (T)lValue : iDefault;
		}

		/// <summary>
		/// Unity also has GetInt, GetFloat and GetString without a default (giving 0, 0 and an
		/// empty string), as well as HasKey and DeleteKey. This stub has none of them, so every
		/// read must pass its own default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { GetValues()[key] = value; }
		public static void SetFloat(string key, float value) { GetValues()[key] = value; }
		public static void SetString(string key, string value) { GetValues()[key] = value ?? string.Empty; }

		public static void DeleteAll() { GetValues().Clear(); }

		public static void Save()
		{
			StringBuilder lBuilder = new StringBuilder();
			foreach(KeyValuePair<string, object> lPair in GetValues())
			{
				string lType = lPair.Value is int ? "int" : lPair.Value is float ? "float" : "string";
				string lValue = lPair.Value is float ? ((float)lPair.Value).ToString("R", CultureInfo.InvariantCulture)
					: lPair.Value is int ? ((int)lPair.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)lPair.Value);
				lBuilder.Append(lType).Append('\t').Append(Escape(lPair.Key)).Append('\t').Append(lValue).Append('\n');
			}
			File.WriteAllText(GetPath(), lBuilder.ToString(), new UTF8Encoding(false));
		}
	}
}
