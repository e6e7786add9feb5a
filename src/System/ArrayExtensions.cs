/*
 * Copies any Array into a List<T>, casting each element; an element of another type throws
 * InvalidCastException.
 */
using System.Collections.Generic;

namespace System
{
	public static class ArrayExtensions
	{
		public static List<T> ToList<T>(this Array array)
		{
			var list = new List<T>();
			foreach (var item in array)
			{
				list.Add((T)item);
			}

			return list;
		}
	}

}
