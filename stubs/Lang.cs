// Stand-in for the UnityScript and Boo runtime pieces that the converted scripts name.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : List<object>
	{
		public int length { get { return Count; } }
		public void Push(object value) { Add(value); }

		public object Shift()
		{
			object first = this[0];
			RemoveAt(0);
			return first;
		}
	}
}

namespace Boo.Lang
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	public sealed class DuckTypedAttribute : System.Attribute { }
}
