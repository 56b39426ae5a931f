/*
 * Each L key press flips the referenced wind blow object between active and inactive.
 */
using UnityEngine;

public class ToggleDynamicWindBlow : MonoBehaviour 
{
    public GameObject m_goDynamicWindBlow;

	private void Update () 
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            m_goDynamicWindBlow.SetActive(!m_goDynamicWindBlow.activeInHierarchy);
        }
	}
}
