using UnityEngine;

/// <summary>
/// Each act copies the time position of the MiPath on this object to targetPath.
/// </summary>
public class SynchTimePos : DependencyBehaviour
{
	//as we only will reference the components, there has to be a "link" to the according object
	private MiPath sourcePath;
	public MiPath targetPath;
	
	public float tDebug;
	
	// Reads the MiPath component of the own GameObject
	public override void Start()
	{
		sourcePath = GetComponent<MiPath>();
		if (sourcePath == null || targetPath == null) {
			Debug.LogError("No Path component found or no target Path set");
		}
	}

	//Actual synchronizing of the assigned timePosiitons
	public override void OnAct () {
		if (sourcePath == null || targetPath == null) {
			return;
		}
		
		// A nonzero tDebug overrides the source. Zero means off, so it cannot force time 0.
		if (tDebug != 0) {
			sourcePath.ActualTimePos = tDebug;
		}
		targetPath.ActualTimePos =  sourcePath.ActualTimePos;
	}
}
