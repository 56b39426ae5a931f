// Stand-in for the Unify community script Interpolate.cs: the Catmull-Rom spline through a list of nodes.
using System.Collections.Generic;
using UnityEngine;

public static class Interpolate
{
	// the first node, then per segment `slices` points between its nodes and its end node; a loop closes back to the first node
	public static IEnumerable<Vector3> NewCatmullRom(Vector3[] nodes, int slices, bool loop)
	{
		if (nodes.Length == 0) yield break;
		yield return nodes[0];
		int iCount = nodes.Length;
		int iSegments = loop ? (iCount > 1 ? iCount : 0) : iCount - 1;
		int iSteps = slices + 1;
		for (int i = 0; i < iSegments; ++i)
		{
			Vector3 p0 = nodes[index(i - 1, iCount, loop)];
			Vector3 p1 = nodes[i];
			Vector3 p2 = nodes[index(i + 1, iCount, loop)];
			Vector3 p3 = nodes[index(i + 2, iCount, loop)];
			for (int iStep = 1; iStep < iSteps; ++iStep)
			{
				yield return catmullRom(p0, p1, p2, p3, (float)iStep / iSteps);
			}
			yield return p2;
		}
	}

	static int index(int i, int iCount, bool loop)
	{
		if (loop) return ((i % iCount) + iCount) % iCount;
		return i < 0 ? 0 : (i >= iCount ? iCount - 1 : i);
	}

	static Vector3 catmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
