/*
 * Pins chosen world-space axes of a target transform to where they were at Awake. Every Update
 * copies the current position, overwrites each flagged axis with its start value and writes the
 * result back, so unflagged axes stay free.
 */
using UnityEngine;

public class PositionConstraints : MonoBehaviour
{
    public bool m_bPositionX;
    public bool m_bPositionY;
    public bool m_bPositionZ;
    public Transform m_transObject;
    private Vector3 m_v3StartPosition;
	// Use this for initialization
	void Awake () 
    {
        // Captured once, in world space, so m_transObject must be assigned before Awake runs.
        m_v3StartPosition = m_transObject.position;
	}
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 v3Position = m_transObject.position;
	    if(m_bPositionX)
        {
            v3Position.x = m_v3StartPosition.x;
        }
        if (m_bPositionY)
        {
            v3Position.y = m_v3StartPosition.y;
        }
        if (m_bPositionZ)
        {
            v3Position.z = m_v3StartPosition.z;
        }
        m_transObject.position = v3Position;
	}
}
