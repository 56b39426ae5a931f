using UnityEngine;

/// <summary>
/// Finds the time position on sourcePath nearest this transform, writes it to
/// sourcePath.ActualTimePos and keeps the distance.
/// </summary>
public class SetPathToNearestTimePos : DependencyBehaviour {
	public MiPath sourcePath; //MiPath zum Suchen
	
	public float gizmoSize = 0;
	public bool showGizmos = true;
	
	private Vector3[] checkPoints;
	private Vector3[] gizmoPosCheckedPoints;
	private int gizmoCount = 0;
	
	public int maxCalculatedPoints = 100;
	public bool adaptiveSearching = true;
	
	private Vector3 lastTransformPos;
	
	private Vector3[] gizmoNearestPoints = new Vector3[2];
	
	private float distanceToNearestTimePos = float.MaxValue; // distance to closest point on path (not on waypoint!)
	public float DistanceToNearestTimePos{
		get{return distanceToNearestTimePos;}
		set{distanceToNearestTimePos = value;}
	}
	
	
	public override void Start() {
		// At least two samples are needed, since steps divide by count - 1 and the two nearest
		// points are used.
		if (maxCalculatedPoints <= 1) {
			maxCalculatedPoints = 2;
			Debug.LogError("maxCalculatedPoints needs to be 2 or above");
		}
        checkPoints = new Vector3[maxCalculatedPoints];
		// This sentinel makes the first OnAct always search.
		lastTransformPos = Vector3.one * float.MaxValue;
		
		if (showGizmos) {
			// Each search pass records its samples, so adaptive searching needs twice the room.
			gizmoPosCheckedPoints = new Vector3[maxCalculatedPoints * (adaptiveSearching ? 2 : 1)]; // do debug drawing after maxCalculated is assigned
		}
    }
	
	 
	public override void OnAct() {
		//wenns net da is is auch net quick
		if (sourcePath == null || sourcePath.BezierObject == null) {
            return;
        }
		
		if (showGizmos) {
			if (maxCalculatedPoints <= 1) {
				maxCalculatedPoints = 2;
			}
			if (gizmoPosCheckedPoints == null || gizmoPosCheckedPoints.Length != maxCalculatedPoints * (adaptiveSearching ? 2 : 1)) {
				gizmoPosCheckedPoints = new Vector3[maxCalculatedPoints * (adaptiveSearching ? 2 : 1)];
			}
			gizmoCount = 0; //reset gizmo count for current debug run
		}

        // The search only runs after the transform has moved.
        if (transform.position != lastTransformPos)
        {
			sourcePath.ActualTimePos = getNearestTimePos(maxCalculatedPoints, (adaptiveSearching ? 2 : 1));
			lastTransformPos = transform.position;
        }
		
		
	}
	
	
	//how often does the function recursively refines the closest found timePosition
	
	//decent Results with 100 points a time
	//20 performs better but has to many estimations when crossing paths
	//100 is still superior and in a fast loop not that much slower to calculate
	//moyay method (Recursion) would perform equally fast or even faster but then undefined jumps can be possible
	private float getNearestTimePos(int count, int calcIterations) {
		
		float stepMin = 0;
		float stepMax = 1.0f;
		
		float currentTimePos = 0; //is our final return result
		float smallestDistance = float.MaxValue; //the distance to the final return result
		
		for (int i = 0; i < calcIterations; i++) {
			//points will be allocated ordered by time
			PathUtils.GetPointsOnPathBetween(ref checkPoints, sourcePath, stepMin, stepMax, count);
			
			//sorted on distances (the two closest points are the first two entries)
			distanceWithCheckpointPos[] nearestPoints = findSmallestDistances(checkPoints, 2);
			
			gizmoNearestPoints[0] = checkPoints[nearestPoints[0].pos];
			gizmoNearestPoints[1] = checkPoints[nearestPoints[1].pos];
			if (nearestPoints[0].distance < smallestDistance) {
				//find out timePosition for closest found checkpoint position
				currentTimePos = (Mathf.Abs(stepMax - stepMin) / (count - 1) * nearestPoints[0].pos) + stepMin;
				//as we jump from iteration to iteration
				smallestDistance = nearestPoints[0].distance;
			}
			
			if (i == 0) {
				//for more exact results we recalculate in a narrower timePos area (from stepMin - 1 stepInterval to stepMax + 1 stepInterval)
				stepMin = currentTimePos - (1 / ((count - 1f) * 2f));
				stepMax = currentTimePos + (1 / ((count - 1f) * 2f));
				stepMin = Mathf.Clamp(stepMin, 0 , 1f);
				stepMax = Mathf.Clamp(stepMax, 0 , 1f);
				
			} else if ( i == 1) {
				
				// The second pass projects the transform onto the segment between its two nearest
				// samples. It interpolates the time by length fraction and always replaces the
				// distance.
				Vector3 lineStart = checkPoints[nearestPoints[0].pos];
				Vector3 lineEnd = checkPoints[nearestPoints[1].pos];
				Vector3 nearestPointOnLine = PathUtils.nearestPointOnLineSegment(lineStart, lineEnd, transform.position);
				
				float lineLength = Vector3.Distance(lineStart, lineEnd);
				float partLength = Vector3.Distance(lineStart, nearestPointOnLine);
				
				float lineAsFraction = partLength / lineLength;
				
				float lineStartTimePos = (Mathf.Abs(stepMax - stepMin) / (count - 1f) * nearestPoints[0].pos) + stepMin;
				float lineEndTimePos = (Mathf.Abs(stepMax - stepMin) / (count - 1f) * nearestPoints[1].pos) + stepMin;
				
				currentTimePos = Mathf.Lerp(lineStartTimePos, lineEndTimePos, lineAsFraction);
				
				
				smallestDistance = Vector3.Distance(transform.position, nearestPointOnLine);
			}
		} // end for i
		
		distanceToNearestTimePos = smallestDistance;
		return currentTimePos;
	}
	
	struct distanceWithCheckpointPos {
		public float distance;
		public int pos;
	}
	
	
	/// <summary>
	/// Repeated minimum search. The result is sorted ascending by distance. It also records the
	/// checked points for gizmos, up to the buffer size.
	/// </summary>
	private distanceWithCheckpointPos[] findSmallestDistances(Vector3[] checkPoints, int howMany) {
		
		distanceWithCheckpointPos[] returnArray = new distanceWithCheckpointPos[howMany];
		
		for (int i = 0; i < howMany; i++) {
			returnArray[i].distance = float.MaxValue;
		}

		float[] distances = new float[checkPoints.Length];
		
		for (int i = 0; i < checkPoints.Length; i++) {
			distances[i] = Vector3.Distance(transform.position, checkPoints[i]);
			
			if (showGizmos && gizmoCount < gizmoPosCheckedPoints.Length) {
				gizmoPosCheckedPoints[gizmoCount] = checkPoints[i];
				gizmoCount++;
			}
		}
		
		for (int t = 0; t < howMany; t++) {
			for (int i = 0; i < distances.Length; i++) {
				if (returnArray[t].distance > distances[i]) {
					returnArray[t].distance = distances[i];
					returnArray[t].pos = i;
				}
			}
			// Masking the found index makes the next round pick a different point.
			distances[returnArray[t].pos] = float.MaxValue; //prevent same found direction
		}
		return returnArray;
    }
	
	public void OnDrawGizmosSelected() {
		if (showGizmos) {
			if (sourcePath == null || sourcePath.BezierObject == null) {
				return;
			}
			
			// Start reallocates the buffers after maxCalculatedPoints or the gizmo buffer changed.
			if (checkPoints == null || checkPoints.Length != maxCalculatedPoints || gizmoPosCheckedPoints == null) {
				Start();
			}
			
			if (gizmoSize == 0) {
				gizmoSize = 0.1f;
			}
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(transform.position, (sourcePath.BezierObject.CreateBezierForTimePos(sourcePath.ActualTimePos, true)));

			int size = 0;
			
			for (int i = 0; i < gizmoPosCheckedPoints.Length; i++) {
				// size counts the pass. First-pass points are yellow with radius 10 * gizmoSize,
				// and second-pass points are white with radius 5 * gizmoSize.
				if (i % maxCalculatedPoints == 0) {
					size++;
				}
				
				//first recursion
				if (size == 1) {
					Gizmos.color = Color.yellow;
				} else {
					Gizmos.color = Color.white;
				}
					
				Gizmos.DrawSphere(gizmoPosCheckedPoints[i], (10f / size) * gizmoSize);
			}
			
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(gizmoNearestPoints[0], 2 * gizmoSize);
			Gizmos.DrawSphere(gizmoNearestPoints[1], 2 * gizmoSize);
		}
    }
}
