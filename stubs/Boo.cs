// Stand-in for the runtime libraries that Unity ships for converted UnityScript/Boo code
// (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang): string concatenation, unboxing, array length.
using System;

namespace Boo.Lang
{
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's "+": numbers add, anything else joins as text.
		public static object op_Addition(object a, object b)
		{
			if(a is string || b is string || a == null || b == null) return "" + a + b;
			if(a is float || b is float || a is double || b is double) return Convert.ToSingle(a) + Convert.ToSingle(b);
			return Convert.ToInt32(a) + Convert.ToInt32(b);
		}
		public static string op_Addition(string a, object b) { return a + b; }
		public static string op_Addition(object a, string b) { return a + b; }
		public static string op_Addition(string a, string b) { return a + b; }
		public static int UnboxInt32(object o) { return Convert.ToInt32(o); }
		public static int UnboxInt(object o) { return Convert.ToInt32(o); }
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a) { return a.Length; }
		public static int get_length(string s) { return s.Length; }
	}
}
