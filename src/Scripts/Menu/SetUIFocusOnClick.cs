/*
 * Unity component that holds a GameObject reference, m_goFocusOn, set in the inspector.
 */
using UnityEngine;

public class SetUIFocusOnClick : MonoBehaviour
{
	public GameObject						m_goFocusOn;

	void OnClick ()
	{

	}
}
