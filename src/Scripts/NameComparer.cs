using UnityEngine;
using System.Collections.Generic;

// sorts components by the names of their objects
public class NameComparer<T> : IComparer<T> where T : Component
{
	public int Compare(T _a, T _b)
	{
		return string.Compare(_a.name, _b.name, System.StringComparison.Ordinal);
	}
}
