/*
 * Hands out signatures that cycle through an integer range, and also time-based string signatures
 * prefixed "t_".
 */
using System;
using Server.Net;
using Server.Protocal;
using LitJson;
using Server.Tools;
using DebugTools;

namespace Server.API
{
	public class SigMaker 
	{
		private int _min;
		private int _len;
		private int _sig=-1;
		private static long curnum ;
		private static long oldnum=0;

		public SigMaker()
		{
			_len = 1;
			_min = 0;
		}

		public SigMaker(int value){
			_len = 1;
			_min = value;
		}

		public SigMaker(int min, int max) 
		{
			_len = max-min+1 ;
			_min = min;
		}
		public int GetSig()
		{
			// _sig starts at -1, so SigMaker(100,200) gives 100 first, then 101, and after 200
			// wraps back to 100. The default and one-argument constructors always return their
			// minimum.
			_sig++;
			_sig %=_len;
			return _sig+_min;
		} 
		public bool HasSig(int value) 
		{
			// Returns true for min through min+len-1, for example 100 to 200.
			return value>=_min && value <= ( _len-1+_min);
		}

		//根据服务器时间返回一个sig
		public static string SigTime()
		{
			curnum = TimerUtil.millisecond;
			// Calls in the same millisecond still get distinct values, each above the
			// previous one.
			if(curnum <= oldnum)
				curnum = oldnum + 1;
			oldnum = curnum;
			return "t_"+curnum;
		}
		public static bool IsSigTime(string sig){
			string[] s = sig.Split('_');
			// Only the text before the first underscore is checked: "t_5" is true and "tx_5" is
			// false. A string with no underscore is checked whole.
			if (s[0]=="t")
				return true;
			else 
				return false;
		}
	}
}
