using UnityEngine;
using System.Collections.Generic;

// sorts positions from low to high
public class ComparerVectorY : IComparer<Vector3>
{
	public int Compare(Vector3 _v3A, Vector3 _v3B)
	{
		return _v3A.y.CompareTo(_v3B.y);
	}
}
