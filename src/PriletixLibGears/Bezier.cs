/*
 * Evaluates a cubic Hermite curve through waypoint positions and can sample it at even speed along
 * its length. The constructor copies the waypoints, allocates bezierResolution TimePosData entries
 * and fills a table that maps normalized arc length to the raw curve parameter.
 * CreateBezierForTimePos binary-searches that table and maps a regulated time back to a raw
 * parameter before evaluating; PathUtils supplies the segment split and the tangents.
 */
using UnityEngine;

public class Bezier 
{
	public TimePosData[] timePosDataEntries;
	
	private WayPoint[] wayPoints = null;
	
	public Bezier(WayPoint[] wayPointsSource, int bezierResolution)
	{
		this.wayPoints = new WayPoint[wayPointsSource.Length];
		// Only the array is copied, so later reassignments in the caller's array do not change
		// this curve.
		wayPointsSource.CopyTo(wayPoints, 0);
		
		this.timePosDataEntries = new TimePosData[bezierResolution];
		for (int i = 0; i < timePosDataEntries.Length; i++)
		{
			this.timePosDataEntries[i] = new TimePosData();
		}
		calculateTimePosData();
	}
	
	
	/// <summary>
	/// Binary search over the ascending timePosRegulated values, returning the upper index of the
	/// bracketing pair. For regulated values 0, 0.2, 0.5, 1 and timePos 0.3: (0,3) goes to (1,3),
	/// then to (1,2), and returns 2.
	/// </summary>
	private int NearestTimePosData(int lowerBound, int upperBound, float timePos)
	{
		if (upperBound - lowerBound == 1 || upperBound == lowerBound)
		{
			return upperBound;
		}
		int halfBound = lowerBound + (upperBound - lowerBound) / 2;
		if (timePos < timePosDataEntries[halfBound].timePosRegulated) {
			return NearestTimePosData(lowerBound, halfBound, timePos);
		}
		if (timePos > timePosDataEntries[halfBound].timePosRegulated) {
			return NearestTimePosData(halfBound, upperBound, timePos);
		}
		return halfBound;
	}
	
	public Vector3 CreateBezierForTimePos(float timePos, bool regulatedPoints = true) {
		
		if (wayPoints == null)
		{
			return Vector3.zero;
		}
		
		if (regulatedPoints) {
			// Index t-1 is read as well, so the table needs at least two entries.
			int t = NearestTimePosData(0, timePosDataEntries.Length - 1, timePos);
			
			float t0 = timePosDataEntries[t-1].timePosRegulated;
			float t1 = timePosDataEntries[t].timePosRegulated;
			
			// For t0=0.2, t1=0.5 and timePos 0.3, a=1/3, and the raw parameter is taken one third
			// of the way from v0 to v1.
			float a = (timePos - t0) / (t1 - t0);
			
			float v0 = timePosDataEntries[t-1].timePosNormal;
			float v1 = timePosDataEntries[t].timePosNormal;
			
			timePos = v0 + (v1 - v0) * a;
		}
		return CalculateInterpolatedKeyframe(timePos);
	}
	
	/// <summary>
	/// These are the Hermite basis weights: h00=2t³-3t²+1, h10=t³-2t²+t, h01=-2t³+3t², h11=t³-t².
	/// They use the segment-local t returned by PathUtils.
	/// </summary>
	private Vector3 CalculateInterpolatedKeyframe(float timePos) {
		WayPoint tempWPA, tempWPB;
		int stepA, stepB;
		
		float t = PathUtils.GetWaypointsForTimePos<WayPoint>(timePos, this.wayPoints, out tempWPA, out tempWPB, out stepA, out stepB);

		float t2 = t * t;
		float t3 = t2 * t;

		Vector3 tw0 = PathUtils.CalculateTangent(this.wayPoints, stepA);
		Vector3 tw1 = PathUtils.CalculateTangent(this.wayPoints, stepB);

		Vector3 p = tempWPA.Position * (2f * t3 - 3f * t2 + 1);
		p += tw0 * (t3 - 2f * t2 + t);
		p += tw1 * (t3 - t2);
		p += tempWPB.Position * (-2f * t3 + 3f * t2);

		return p;
	}
	
	private void calculateTimePosData() {
		
		// Entries from 1 on get raw parameters in steps of 1/N, and the last entry is forced to 1.
		// For N=4 the entries get 0.25, 0.5 and 1.
		var maxTimePos = 1f / this.timePosDataEntries.Length;
		var timePosDataLengths = new float[this.timePosDataEntries.Length];
		
		for (int i = 1; i < this.timePosDataEntries.Length; i++) {
			
			var timePosA = maxTimePos * (i);
			var timePosB = this.timePosDataEntries[i-1].timePosNormal;
			
			if (i == this.timePosDataEntries.Length - 1) {
				timePosA = 1;
			}
			
			this.timePosDataEntries[i].timePosNormal = timePosA;
			var keyDist = Vector3.Distance(CalculateInterpolatedKeyframe(timePosB), CalculateInterpolatedKeyframe(timePosA));
			
			// Lengths accumulate as chord distances between successive samples.
			timePosDataLengths[i] = timePosDataLengths[i-1] + keyDist;
			
		}
		
		for (int i = 0; i < this.timePosDataEntries.Length; i++) {
			
			// Dividing by the total length makes the regulated values run from 0 to 1. A
			// zero-length curve yields NaN here.
			this.timePosDataEntries[i].timePosRegulated = (timePosDataLengths[i]) / timePosDataLengths[this.timePosDataEntries.Length - 1];
			
		}
	}
	
}
