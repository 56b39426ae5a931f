/*
 * Switches off the UIButton on the same object at Start, using the reference cached in Awake.
 */
using UnityEngine;


public class ButtonDisable : MonoBehaviour
{
     #region Variables
	private UIButton    m_uiButton  = null;
	#endregion Variables


	#region Functions
	//- public -----------------------------------------------------------------
	//- private ----------------------------------------------------------------
    void Awake()
    {
        m_uiButton  = GetComponent< UIButton >();
    }
	
	// Use this for initialization
	void Start ()
	{
        // By Start, Awake has already run on every component of the object.
        m_uiButton.isEnabled = false;
	}
	

	#endregion Functions
}
