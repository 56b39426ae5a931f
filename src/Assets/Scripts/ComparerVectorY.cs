using UnityEngine;
using System.Collections.Generic;

// sorts positions from high to low: LightningX walks down its main line and branches to the highest target first
public class ComparerVectorY : IComparer<Vector3>
{
	public int Compare(Vector3 _v3A, Vector3 _v3B)
	{
		return _v3B.y.CompareTo(_v3A.y);
	}
}
