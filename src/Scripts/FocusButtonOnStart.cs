/*
 * Component whose Start method does nothing; it holds one private GameObject field.
 */
using UnityEngine;

public class FocusButtonOnStart : MonoBehaviour 
{
	#region Variables
    private GameObject m_goCachedObject;
	#endregion Variables

	
	#region Functions
	//- public -----------------------------------------------------------------
	//- private ----------------------------------------------------------------
	void Start () 
	{
	}
	

	#endregion Functions
}
