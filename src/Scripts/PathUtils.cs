using System;
using UnityEngine;

public static class PathUtils
{
    /// <summary>
    /// Out-of-range indices give the first or last element. An empty array yields index -1 and
    /// throws.
    /// </summary>
    public static T GetClampedArrayElement<T>(T[] arrayObject, int id)
    {
        if (id < 0)
        {
            id = 0;
        }
        if (id >= arrayObject.Length)
        {
            id = arrayObject.Length - 1;
        }

        return arrayObject[id];
    }

    /// <summary>
    /// Example with 5 floats: timePos 0.5 gives raw 2 and returns floats[2]. timePos 0.3 gives raw
    /// 1.2 and lerps floats[1] to floats[2] by 0.2.
    /// </summary>
    public static float GetInterpolatedValueForTimePos(float timePos, float[] floats)
    {
        if (floats == null || floats.Length == 0)
        {
            Debug.LogError("Array empty or null");
            return 0;
        }

        //bereich zwischen startdaten als array
        //1. regulären wert in timeposdaten finden
        //2. bereich offset-günstigere arraypositionen finden
        float raw = timePos * (floats.Length - 1); 
        int floorArrayId = Mathf.Clamp(Mathf.FloorToInt(raw), 0, floats.Length - 1);
        int ceilArrayId = Mathf.Clamp(Mathf.CeilToInt(raw), 0, floats.Length - 1);

        if (floorArrayId == ceilArrayId)
        {
            return floats[floorArrayId];
        }

        float inBetweenPos = raw - (int)raw;
        return Mathf.Lerp(floats[floorArrayId], floats[ceilArrayId], inBetweenPos);
    }

    /// <summary>
    /// Fills the first count entries with evenly spaced samples, both ends included. Example: 0.2
    /// to 0.4 with count 3 samples 0.2, 0.3 and 0.4. A count of 1 yields only the start point.
    /// </summary>
    public static void GetPointsOnPathBetween(ref Vector3[] points, MiPath path, float timePosStart, float timePosEnd, int count)
    {
        if (points == null || points.Length == 0)
        {
            Debug.LogError("Array empty or null");
            return;
        }
        if (points.Length < count)
        {
            Debug.LogError("Point Array too small for given count!");
            return;
        }

        float loopingPos = timePosStart;
        float stepSize = (timePosEnd - timePosStart) / (float)(count - 1);
        for (int i = 0; i < count; i++)
        {
            points[i] = path.BezierObject.CreateBezierForTimePos(loopingPos, true);
            loopingPos += stepSize;
        }
    }

	//this method takes an array of waypoints and its actual timePos as an input
	//it creates the according floats for the interpolationposition and the concerning waypoints beneath the interpolation pos
	//so WayPoint 1 - WayPoint Interpolation - WayPoint 2
	// in generic method the current type of given arrayElements will be set
	public static float GetWaypointsForTimePos <T> (float timePos, T[] arrayObject,
	                                                out T prevWp, out T nextWp,
	                                                out int prevWpId, out int nextWpId) where T:WayPoint
	{
		prevWp = null;
		nextWp = null;
		prevWpId = 0;
		nextWpId = 0;
		
		for (int i=0; i < arrayObject.Length; i++) {
			
			nextWpId = i;
			nextWp = arrayObject[i];
			
			//find first time over gone timePos between waypoints
			if (prevWp != null && nextWp != null && nextWp.TimePos > timePos) {
				return ((timePos - prevWp.TimePos) / (nextWp.TimePos - prevWp.TimePos));
			}
			
			prevWp = nextWp;
			prevWpId = nextWpId;

		}
		return 0f;
	}
	public static Quaternion GetQuaternionRotationForTimePos(float timePos, KeyFrame[] keyFrames) {
        if (keyFrames == null || keyFrames.Length == 0)
        {
            Debug.LogError("Array empty or null");
            return Quaternion.identity;
        }
		KeyFrame prevWp, nextWp;
		int prevWpId, nextWpId;
		
		float actInterpolation;
		actInterpolation = GetWaypointsForTimePos(timePos, keyFrames, out prevWp, out nextWp, out prevWpId, out nextWpId);
		
		KeyFrame kf0, kf1, kf2, kf3;
		
		//at least two keyframes needed
		kf1 = prevWp;
		kf2 = nextWp;
		
		// Clamped neighbours repeat the end keyframe at the ends of the array. A single keyframe
		// yields four copies of itself and fraction 0.
		kf0 = GetClampedArrayElement(keyFrames, prevWpId - 1);
		kf3 = GetClampedArrayElement(keyFrames, nextWpId + 1);

		Quaternion newWpTarget;
		newWpTarget = new Quaternion();
		
		QuaternionUtils.SquadSpline4Robust(ref newWpTarget, kf0.Rotation, kf1.Rotation, kf2.Rotation, kf3.Rotation, actInterpolation);
		return newWpTarget;
	}
	
	public static Vector3 CalculateTangent(WayPoint[] wayPoints, int wayPointId) {
        if (wayPoints == null || wayPoints.Length == 0)
        {
            Debug.LogError("Array empty or null");
            return Vector3.zero;
        }
		
		// The manual tangent is read with the unclamped id.
		if (wayPoints[wayPointId].autoCalculateTangent == false) {
			return wayPoints[wayPointId].manualTangent;
		}
		
		WayPoint actualWp = GetClampedArrayElement(wayPoints, wayPointId);
		WayPoint prevWp = GetClampedArrayElement(wayPoints, wayPointId - 1);
		WayPoint nextWp = GetClampedArrayElement(wayPoints, wayPointId + 1);
		Vector3 preTangent = Vector3.zero;
		Vector3 postTangent = Vector3.zero;
		// At the first waypoint prevWp is the waypoint itself, so preTangent is zero. Likewise
		// postTangent is zero at the last.
		if (prevWp) {
			// With tension 0 and bias 0 the two halves sum to (next - prev) / 2. Higher tension
			// shortens the tangent, and bias shifts weight toward one side.
			preTangent = (actualWp.Position - prevWp.Position) * ((1 - actualWp.tension) * (1 + actualWp.bias) / 2f);
		}
		if (nextWp) {
			postTangent = (nextWp.Position - actualWp.Position) * ((1 - actualWp.tension) * (1 - actualWp.bias) / 2f);
		}
		return preTangent + postTangent;
	}
	
	/// <summary>
	/// Example: a line from (0,0,0) to (2,0,0) and point (1,1,0) give dot 2, squared length 4, f
	/// 0.5 and the result (1,0,0). A zero-length line returns lineStart without dividing.
	/// </summary>
	public static Vector3 nearestPointOnLineSegment(Vector3 lineStart, Vector3 lineEnd, Vector3 point) {
		
		Vector3 lineDirection = lineEnd - lineStart;
		Vector3 lineStartPointDirection = point - lineStart;
		
		//dot product is the actual projection length of one vector onto another
		//e.g. Dot(Vector3(1,0,0), Vector3(4,12,-5)) = 4, as the up-component gets 0, as it would be projected to the right vector itself
		float distOrientation = Vector3.Dot(lineStartPointDirection, lineDirection); 
		
		//point is already behind the line start -> return line start
		if (distOrientation <= 0) {
			return lineStart;
		}
		
		float wholeDistanceSqr = Vector3.Dot(lineDirection, lineDirection); // two times the same vector; calculates squared vector length
		
		//point is already "behind" the line end -> first point is already nearer to the other point than the end of the line
		if (wholeDistanceSqr <= distOrientation) {
			return lineEnd;
		}
		
		//calculate additional factor of the length of the line direction vector which has to be added to the original line start vec3
		// -> returns fraction between 0 and 1 where actual orientation position would be
		float f = distOrientation / wholeDistanceSqr;
		
		//point is between start and endpoint: return the orientation between them
		return lineStart + f * lineDirection;
	}
	
	
		
}
