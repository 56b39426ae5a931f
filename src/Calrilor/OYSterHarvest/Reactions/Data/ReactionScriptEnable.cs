/*
 * On each react sets the linked component's enabled flag to m_bValue, so one instance only ever
 * turns it on or only off.
 */
using UnityEngine;

public class ReactionScriptEnable : Reaction{

	public MonoBehaviour m_MonoScript;
	public bool m_bValue;

	public override void react()
	{
		m_MonoScript.enabled = m_bValue;
	}

}
