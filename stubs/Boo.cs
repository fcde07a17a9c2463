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
		// UnityScript's "+" with text: joins as text.
		public static string op_Addition(string a, object b) { return a + b; }
		public static string op_Addition(string a, string b) { return a + b; }
		public static int UnboxInt32(object o) { return Convert.ToInt32(o); }
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a) { return a.Length; }
	}
}
