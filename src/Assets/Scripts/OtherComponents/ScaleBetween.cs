/*
 * On Awake, centres this object between the two transforms, aims it at the end one and disables
 * itself.
 */
using UnityEngine;

public class ScaleBetween : MonoBehaviour {

    //Transform with scale = 1
    public Transform m_transStart;
    //Transform with better distance
    public Transform m_transEnd;

	void Awake () 
    {
        enabled = false;
        Transform transWork = transform;
        transWork.position = Vector3.Lerp(m_transStart.position,m_transEnd.position,0.5f);
        transWork.LookAt(m_transEnd.position);
        float fDistance = Vector3.Distance(m_transStart.position, m_transEnd.position);
        // Z scale becomes the start-to-end distance; points 4 units apart give 4.
        transWork.localScale = new Vector3(transWork.localScale.x, transWork.localScale.y, fDistance);
	}
}
