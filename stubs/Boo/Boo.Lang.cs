// Stand-in for the Boo runtime library (Boo.Lang), which no registry serves: the lists, the hash,
// Builtins.array and the runtime's equality that the game's decompiled scripts call.
using System;
using System.Collections;

namespace Boo.Lang
{
	public class List : System.Collections.Generic.List<object>
	{
		public List() { }
		public List(IEnumerable items) { foreach (object item in items) Add(item); }

		// Takes the last item off the list.
		public object Pop()
		{
			object last = this[Count - 1];
			RemoveAt(Count - 1);
			return last;
		}
	}

	public class List<T> : System.Collections.Generic.List<T> { }

	public class Hash : Hashtable { }

	public static class Builtins
	{
		public static object[] array(IEnumerable items) { return new List(items).ToArray(); }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Numbers compare by value whatever their types; anything else by Equals.
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
			{
				try { return Convert.ToDouble(lhs) == Convert.ToDouble(rhs); }
				catch (FormatException) { } catch (InvalidCastException) { }
			}
			return lhs.Equals(rhs);
		}
	}
}
