using UnityEngine;

/// <summary>
/// Picks the SetPathToNearestTimePos on this object with the smallest distance. It then relinks
/// movingOnPathObject to the SynchTimePos target of that path.
/// </summary>
public class SetMovingObjectToNearestPath : DependencyBehaviour {
	
	//as we only will reference the components, there has to be a "link" to the according object
	private SetPathToNearestTimePos[] nearestPaths;
	
	private MiPath nearestPath;
	
	public MiPath NearestPath {
		get {
			return nearestPath;
		}
		set {
			nearestPath = value;
		}
	}
	
	public MovingOnPathObject movingOnPathObject; //will be relinked during runtime to the source path you can use the SynchTimePos
	
	public override void Start() {
		nearestPaths = GetComponents<SetPathToNearestTimePos>();
		
		if (nearestPaths.Length == 0 || movingOnPathObject == null) {
			Debug.LogError("Cant find SetPathToNearestTimePos Components or movingOnPathObject!");
			enabled = false;
			return;
		}
		
		for (int i=0; i < nearestPaths.Length; i++) {
			if (!actDependencies.Contains(nearestPaths[i])) {
					actDependencies.Add(nearestPaths[i]);
			}
		}
	}

	public override void OnAct() {
		
		float nearest = float.MaxValue;
		int nearestId = 0;
		
		for (int i=0; i < nearestPaths.Length; i++) {
			float actDistance = nearestPaths[i].DistanceToNearestTimePos;
			// On ties the earliest component wins.
			if (nearest > actDistance) {
				nearestId = i;
				nearest = actDistance;
			}
		}
		
		MiPath newDestinationPath = nearestPaths[nearestId].sourcePath;
		// Relinking only happens when the nearest path changes.
		if (newDestinationPath == nearestPath) {
			return; // nothing to do...
		}
		nearestPath = newDestinationPath;
		
		SynchTimePos sync = nearestPath.GetComponent<SynchTimePos>();
		if (sync == null) {
			Debug.LogError("A Target Path is missing the SynchTimePos Component");
			return;
		}
		
		//only relink the sourcepath to another time!
		movingOnPathObject.sourcePath = sync.targetPath;
		
		// Order matters. The sync sets the target path's time first, then the interpolators run.
		// Start re-reads the bezier of the new sourcePath and snaps to 0 before OnAct moves along
		// it.
		sync.OnAct();
		
		KeyFrameInterpolator[] keyFrameInterpolators = movingOnPathObject.GetComponents<KeyFrameInterpolator>();
		foreach (KeyFrameInterpolator kfi in keyFrameInterpolators) {
			kfi.OnAct();
		}
		movingOnPathObject.Start();
		movingOnPathObject.OnAct();
	}
}
