using UnityEngine;
using System.Collections.Generic;

// a behaviour that acts (OnAct) once a frame, after the behaviours it depends on have acted that frame
public class DependencyBehaviour : MonoBehaviour
{
	private static bool s_bNewFrame;
	private static int s_iFrame;

	public List<DependencyBehaviour> actDependencies = new List<DependencyBehaviour>();

	// when set, Position and Rotation keep the transform captured at Start
	[HideInInspector]
	public bool useFixedTransform;

	private Vector3 m_v3FixedPosition;
	private Quaternion m_quatFixedRotation = Quaternion.identity;
	private int m_iFrameActed = -1;
	private bool m_bActing;

	public Vector3 Position
	{
		get
		{
			return useFixedTransform ? m_v3FixedPosition : transform.position;
		}
	}

	public Quaternion Rotation
	{
		get
		{
			return useFixedTransform ? m_quatFixedRotation : transform.rotation;
		}
	}

	public virtual void Start()
	{
		m_v3FixedPosition = transform.position;
		m_quatFixedRotation = transform.rotation;
	}

	public virtual void OnAct()
	{
	}

	// every Update of a frame runs before its LateUpdates: a new frame has begun
	private void Update()
	{
		s_bNewFrame = true;
	}

	// the first behaviour to come here in a frame counts the frame; each acts after its dependencies
	private void LateUpdate()
	{
		if(s_bNewFrame)
		{
			s_bNewFrame = false;
			++s_iFrame;
		}
		act();
	}

	private void act()
	{
		if(m_iFrameActed == s_iFrame || m_bActing || !enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		m_bActing = true;
		for(int i = 0; i < actDependencies.Count; i++)
		{
			if(actDependencies[i] != null)
			{
				actDependencies[i].act();
			}
		}
		m_iFrameActed = s_iFrame;
		m_bActing = false;
		OnAct();
	}
}
