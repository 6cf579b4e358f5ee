/*
 * Keeps a static text log that Print appends to and trims to roughly the last MAX_OUTPUT_LEN
 * lines. Log adds a newline to each entry, and Clear empties the log.
 */
using UnityEngine;

namespace DebugTools
{
	public class OutputString
	{
	    public OutputString() { }

		static int    MAX_OUTPUT_LEN = 10;

		static string _str = string.Empty;
		
		public static string strvalue { get { return _str; } }

		public static void SetLineNum(int line)
		{
			MAX_OUTPUT_LEN = line; 
			// Negative counts become 1. Zero is kept, and then Print keeps only the newest text.
			if (MAX_OUTPUT_LEN < 0)
				MAX_OUTPUT_LEN = 1;
		}

		public static string Print(string str)
		{
			// Split yields one more part than there are newline-terminated lines. With a limit of
			// 10 and 11 lines there are 12 parts, so begin is 2, parts 2 to 10 (nine lines) are
			// kept, and str follows them.
			string[] lines = _str.Split('\n');
			if (lines.Length > MAX_OUTPUT_LEN)
			{
				_str = string.Empty;
				int begin = lines.Length - MAX_OUTPUT_LEN;
				for (int i = begin; i < lines.Length-1; i++)
					_str += lines[i] + '\n';
				_str += str;
				return _str;
			}
			else
			{
				_str += str;
				
				return _str;
			}
		}

		public static void Log(string str) {
            Print(str + "\n");
		}

		public static void Clear() {
			_str = string.Empty;
		}
	}
}
