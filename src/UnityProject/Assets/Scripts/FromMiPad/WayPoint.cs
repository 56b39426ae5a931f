/*
 * Marks one anchor point of a MiPath and draws its editor gizmos. Start finds the MiPath among the
 * parent's children and asks it to gather its waypoints again. The gizmo callback reruns Start
 * when no path is bound yet, then draws this point's marker. When the flag is on and the point is
 * selected, it also draws the path's interpolated curve.
 */
using UnityEngine;

public class WayPoint : DependencyBehaviour
{
    private bool drawPathGizmos;
    private int arrayPos;

    // [0..1) path position
    public float timePos;

    // [0..1) position on the path visited according to distance
    public float distance;

    private float timePosRegulated;

    private MiPath pathObject;

    [HideInInspector]
    public bool autoCalculateTangent = true;

    [HideInInspector]
    public Vector3 manualTangent = Vector3.zero;

    public float tension;
    public float bias;

    public bool DrawPathGizmos { get { return drawPathGizmos; } set { drawPathGizmos = value; } }

    /// <summary>
    /// Position in waypoint array of path
    /// </summary>
    public int ArrayPos { get { return arrayPos; } set { arrayPos = value; } }
    public float TimePos { get { return timePos; } set { timePos = value; } }
    public float TimePosRegulated { get { return timePosRegulated; } set { timePosRegulated = value; } }
    public MiPath PathObject { get { return pathObject; } set { pathObject = value; } }

    public override void Start()
    {
        if (Application.isPlaying)
        {
            // Only set in play mode, so a Start reached through OnDrawGizmos outside play mode
            // leaves it unchanged.
            useFixedTransform = true;
        }
        base.Start();

        // GetComponentInChildren also checks the parent object itself and all its descendants, so
        // the path may sit on the parent, on a sibling or deeper.
        pathObject = transform.parent.GetComponentInChildren<MiPath>();
        if (pathObject == null)
        {
            Debug.LogError("Parent needs Path component!");
            return;
        }
        // Each waypoint that starts makes the shared path search for its waypoints again.
        pathObject.FindWayPoints();
    }

    public void OnDrawGizmos()
    {
        if (pathObject == null)
        {
            // Binds the path on demand; if it is still missing afterwards, nothing is drawn.
            Start();
            if (pathObject == null)
                return;
        }

        Gizmos.DrawIcon(transform.position, "gizmo_waypoint_anchor.png");
        Gizmos.color = Color.green;
        Vector3 projectionOnGround = transform.position;
        // Projects the point straight down to height zero so a vertical guide line can be drawn.
        projectionOnGround.y = 0;
        Gizmos.DrawLine(transform.position, projectionOnGround);
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (drawPathGizmos && pathObject != null)
        {
            // Only waypoints flagged with DrawPathGizmos draw the whole curve, and only while
            // selected.
            pathObject.DrawInterpolatedGizmos();
        }
    }
}
