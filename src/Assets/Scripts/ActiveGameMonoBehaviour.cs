/*
 * Lets the inspector choose whether the behaviour starts enabled.
 */
using UnityEngine;

public class ActiveGameMonoBehaviour : GameMonoBehaviour
{
	public bool m_bActiveOnStart = true;

	public override void Awake()
	{
		base.Awake();
		enabled = m_bActiveOnStart;
	}
}
