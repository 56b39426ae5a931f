using UnityEngine;
using System.Collections.Generic;

// sorts components by the names of their parents
public class ParentNameComparer<T> : IComparer<T> where T : Component
{
	public int Compare(T _a, T _b)
	{
		return string.Compare(_a.transform.parent.name, _b.transform.parent.name, System.StringComparison.Ordinal);
	}
}
