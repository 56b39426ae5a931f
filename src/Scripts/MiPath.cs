using UnityEngine;
using System.Collections.Generic;
using System;

public class MiPath : MonoBehaviour 
{
	public int pathResolution = 100; // a performance value: defines how much WayPoint points are calculatet to link the WayPoints, 100 proofen to be reasonable
	
	public float gizmoDisplayIntervall = 0.1f; // in editor: intervall of small waypoint gizmos, 0.1f -> automaticly 10 waypoint interpolated in between 2 waypoints
	public float lineDisplayIntervall = 0.01f; // in editor: intervall the actual path will be drawn (for performance reasons)
	
	private WayPoint[] wayPoints; // all child waypoints
	public bool refreshGizmoDrawing = true; // needs to be enabled when changing waypoints position or removing/adding waypoints during editmode
	
	private bool drawPathGizmos = false; // draws path in editor mode (see DrawInterpolatedGizmos)
	
	private Bezier bezierObject;
	
	// properties
	
	public WayPoint[] WayPoints {
		get {
			return wayPoints;
		}
	}
	
	public bool DrawPathGizmos {
		get {
			return drawPathGizmos;
		}
		set {
			drawPathGizmos = value;
		}
	}
	
	public Bezier BezierObject {
		get {
			return bezierObject;
		}
	}
	
	//safety-if in debug/editmode target time will be out of 0 to 1 its default to the next in bound value
	private float actualTimePos; // 0 at the beginning, 1 at the end of the path. Property is clamped so it stays in bounds
	public float ActualTimePos {
		get {
			return actualTimePos;
		}
		set {
			// Out-of-range values such as 1.2 are stored as 1, and -0.3 as 0.
			actualTimePos = Mathf.Clamp01(value);
		}
	}


	void Awake() {
		
		//init Array of waypointobjects and the according Bezier-Interpolation 
		FindWayPoints();
	}
	
	
	/// <summary>
	/// Collects the child WayPoints, orders them by name and spaces their TimePos evenly. With no
	/// children it returns early and leaves the previous wayPoints and bezierObject as they were.
	/// </summary>
	public void FindWayPoints() {
		WayPoint[] prevWayPoints = null;
		
		//refill array of waypoints during edit time
		if (Application.isPlaying == false) {
			if (wayPoints != null) {
				prevWayPoints = new WayPoint[wayPoints.Length];
				wayPoints.CopyTo(prevWayPoints, 0);
			}
		}
		
		// The interpolation needs at least a start and an end sample.
		if (pathResolution < 2) {
			Debug.LogError("Wrong Path Resolution!");
			pathResolution = 2;
		}
		
		List<Component> foundWayPoints = new List<Component>();
		//find all child waypoints and write them into array, afterwards sort them by object name!
		Component[] localWayPoints = transform.GetComponentsInChildren(typeof(WayPoint));
		
		if (localWayPoints == null || localWayPoints.Length == 0) {
			return;
		}
		
		for (int i=0; i < localWayPoints.Length; i++) {
			foundWayPoints.Add (localWayPoints[i]);
		}
		// Path order follows NameComparer, not the sibling order in the hierarchy.
		foundWayPoints.Sort(new NameComparer<Component>());
		
		localWayPoints = foundWayPoints.ToArray();
		wayPoints = new WayPoint[localWayPoints.Length];
		localWayPoints.CopyTo(wayPoints, 0);

		
		
		//fill new wayPoints Array with properties determined by hierarchy positions
		for (int i=0; i<wayPoints.Length; i++) {
			// Example: 5 waypoints get 0, 0.25, 0.5, 0.75 and 1. A single waypoint gets 0.
			wayPoints[i].TimePos = (wayPoints.Length > 1) ? (i * (1.0f / (wayPoints.Length-1))) : 0f; //timePos will be fraction of the single waypoint content if where already 10 content waypoints before this one
			wayPoints[i].ArrayPos = i;
		}
		
		//bez recalculation needed, if new way is found during runtime
		bool bRecalculateBez = false;
		// In play mode an existing bezier is kept even if FindWayPoints runs again. In edit mode
		// it is rebuilt when the count changed or refreshGizmoDrawing is set.
		if (Application.isPlaying == false) {
			// THIS CODE DOESNT WORK PROPERLY. The EXECUTIONORDER of MonoBehaviours is not granted, in editor mode enabled components are executed before onValidate is called.
			// So changed waypoint positions can be updated wrongly, unless components are enabled and disabled after those changes.
			
			//during Editmode the list of waypoints can change with every script refresh
			if (prevWayPoints != null && prevWayPoints.Length == wayPoints.Length) {
				if (refreshGizmoDrawing) {
					bRecalculateBez = true;
				}
			} else {
				bRecalculateBez = true;
			}
		}
		
		//create/recalculate the according interpolated object for the given wayPoints.
		if (bezierObject == null  || bRecalculateBez) {
			bezierObject = new Bezier(wayPoints, pathResolution);
		}
	}
	
	public void SetWayPointPathGizmoDrawing(bool value)
	{
		if (wayPoints == null) {
			return;
		}
		for (int i=0; i < wayPoints.Length; i++) {
			wayPoints[i].DrawPathGizmos = value;
		}
	}
	
	
	//refresh WayPoint-Locations while dragging one single WayPoint in Viewport
	void OnDrawGizmosSelected() {
		if (drawPathGizmos) {
			DrawInterpolatedGizmos();
		}
	}
	
	//no logic but to draw a gizmo of the actual position
	void OnDrawGizmos() {
		// Initializes lazily, because the bezier can still be missing when gizmos are drawn.
		if (bezierObject == null) {
			FindWayPoints();
		}
		if (bezierObject == null) {
			return;
		}
		
		Gizmos.DrawIcon(bezierObject.CreateBezierForTimePos(actualTimePos, true), "gizmo_waypoint_controller.png");
	}
	
	//during Editmode, interpolated WayPoint gizmos for a better overview of the interpolated path
	public void DrawInterpolatedGizmos() { 
		if (refreshGizmoDrawing) {
			FindWayPoints();
		} else {
			//without refreshing, we still need to initialize the interpolated path if its not initialized (non changeable 2D height map paths)
			if (wayPoints == null || bezierObject == null) {
				FindWayPoints();
			}
		}
		
		if (wayPoints == null || bezierObject == null) {
			return;
		}
		
		//only recalculate if needed for better performance
		if (pathResolution != bezierObject.timePosDataEntries.Length) {
			bezierObject = new Bezier(wayPoints, pathResolution);
		}
		
		// Intervals below 0.001 would make the loops below take a very large number of steps, and
		// zero would never end them.
		if (gizmoDisplayIntervall == 0f || gizmoDisplayIntervall < 0.001) {
			Debug.LogWarning("Resetting gizmoDisplayInterval to valid value (was zero or too small)!");
			gizmoDisplayIntervall = 0.01f;
		}
		if (lineDisplayIntervall == 0f || lineDisplayIntervall < 0.001) {
			Debug.LogWarning("Resetting lineDisplayIntervall to valid value (was zero or too small)!");
			lineDisplayIntervall = 0.001f;
		}
		
		//draw small waypoint on every timepos which lays between 0 and 1 on paths intervall-steps
		for (float subDivision = 0; subDivision <= 1f; subDivision += gizmoDisplayIntervall) {
			Gizmos.DrawIcon(bezierObject.CreateBezierForTimePos(subDivision, true), "gizmo_waypoint_interpolated.png");
		}
		
		//draw the last small waypoint in timepos 1
		Gizmos.DrawIcon(bezierObject.CreateBezierForTimePos(1f, true), "gizmo_waypoint_interpolated.png");
		
		//draw the green bezier path line
		Gizmos.color = Color.green;
		{
			float startSubDivision;
			// Each segment runs from subDivision to subDivision + interval. Stopping one interval
			// early keeps the segment end at or below 1.
			for (float subDivision = 0f; subDivision < 1f - lineDisplayIntervall; subDivision += lineDisplayIntervall) {
				startSubDivision = subDivision + lineDisplayIntervall;
				Gizmos.DrawLine(bezierObject.CreateBezierForTimePos(subDivision, false), bezierObject.CreateBezierForTimePos(startSubDivision, false));
			}
		}
	}
}
