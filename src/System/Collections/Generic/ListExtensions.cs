/*
 * Adds List extension methods for removing or picking items by index or at random, for bracketed
 * string output and for per-element mapping. Because they sit in System.Collections.Generic, they
 * are in scope wherever that namespace is imported.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace System.Collections.Generic
{
	public static class ListExtensions
	{
		public static T Pop<T> (this List<T> list, int index)
		{
			// An index at or past Count returns default instead of throwing; a negative index is
			// not checked here and reaches the indexer.
			if (list.Count <= index)
			{
				return default(T);
			}

			var result = list[index];
			list.RemoveAt(index);
			return result;
		}

		public static T PopRandom<T> (this List<T> list)
		{
			if (list.Count == 0)
			{
				return default(T);
			}

			// Random.Range with int arguments excludes the upper bound, so the index lies between
			// 0 and Count - 1.
			return list.Pop(UnityEngine.Random.Range(0, list.Count));
		}

		public static T Random<T> (this List<T> list)
		{
			if (list.Count == 0)
			{
				return default(T);
			}

			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		public static int RandomIndex<T> (this List<T> list)
		{
			if (list.Count == 0)
			{
				return -1;
			}

			return UnityEngine.Random.Range(0, list.Count);
		}

		public static string ToPrintableString<T> (this List<T> list)
		{
			if (list.Count > 0)
			{
				var sb = new StringBuilder();
				sb.Append('[').Append(list[0]);
				for (int i = 1; i < list.Count; i++)
				{
					sb.Append(',').Append(' ').Append(list[i]);
				}
				sb.Append(']');
				return sb.ToString();
			}
			else
			{
				return "[]";
			}
		}

		public static string ToPrintableStringEmpty<T> (this List<T> list)
		{
			if (list.Count > 0)
			{
				var sb = new StringBuilder();
				sb.Append('[').Append(list[0]);
				// No separator is appended here, so a list of 1, 2, 3 prints as [123].
				for (int i = 1; i < list.Count; i++)
				{
					sb.Append(list[i]);
				}
				sb.Append(']');
				return sb.ToString();
			}
			else
			{
				return "[]";
			}
		}

		public static string ToPrintableString<T, TOut> (this List<T> list, Func<T, TOut> func)
		{
			if (list.Count > 0)
			{
				var sb = new StringBuilder();
				sb.Append('[').Append(func(list[0]));
				for (int i = 1; i < list.Count; i++)
				{
					sb.Append(',').Append(' ').Append(func(list[i]));
				}
				sb.Append(']');
				return sb.ToString();
			}
			else
			{
				return "[]";
			}
		}

		public static List<U> GetFilteredList<T, U> (this List<T> list, Func<T, U> filter)
		{
			List<U> result = new List<U>();
			// Every element is passed through filter and kept, so the result has the same count as
			// the input.
			for (int i = 0; i < list.Count; i++)
			{
				result.Add(filter(list[i]));
			}
			return result;
		}
	}
}
