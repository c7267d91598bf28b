using System;
using System.Collections.Generic;

namespace BelbeRio.Utility
{
	/// <summary>
	/// Sequence helpers that .NET Framework 4.8 lacks.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// The first element for each key, in the order given.
		/// </summary>
		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> src, Func<T, TKey> key)
		{
			HashSet<TKey> oSeen = new HashSet<TKey>();
			foreach (T oItem in src)
			{
				if (oSeen.Add(key(oItem)))
					yield return oItem;
			}
		}
	}
}
