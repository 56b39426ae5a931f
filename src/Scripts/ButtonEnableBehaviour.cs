/*
 * On click, sets the enabled flag of every listed behaviour to one configured state; repeated
 * clicks apply the same value again rather than toggling.
 */
using UnityEngine;

public class ButtonEnableBehaviour : MonoBehaviour 
{


	#region Variables
    public MonoBehaviour[] m_arMonoBehaviour;
    public bool m_bState;
	#endregion Variables

	
	#region Functions
	//- public -----------------------------------------------------------------
	//- private ----------------------------------------------------------------
	void OnClick()
	{
        doEnable();
	}

    private void doEnable()
    {
        // An empty array leaves everything unchanged.
        for ( int i = 0; i < m_arMonoBehaviour.Length; i++ )
        {
            m_arMonoBehaviour[ i ].enabled = m_bState;
        }
    }


	#endregion Functions
}
