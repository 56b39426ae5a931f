/*
 * Covers a locked level's map button. On Start it hides itself if the level is already unlocked.
 * Otherwise it shows the unlock value, hides the star score, disables the button collider and
 * routes MapButtonBelow clicks to itself. A click unlocks the level when allowed, hands clicks
 * back to the level button and hides the lock after m_fDelay; otherwise it plays the error sound.
 */
using UnityEngine;
using System.Collections;

public class MapButtonLock : MonoBehaviour {
	
	public MapButtonNGUI m_mapButton;
	public MapButtonBelow m_mapButtonBelow;
	public GameObject m_goStarsScore;
	public UILabel m_uiLabel;
	public Collider m_colMapButton;
	public float m_fDelay = 1.5f;
	public ParticleSystem m_particle;
	public ParticleSystem m_particleIdle;
	public AudioSource m_audioSource;
	
	private GameObject m_goThis;
	private bool m_bCanAccess;
	private	string m_strLevelName;
	
	private void Awake()
	{
		m_goThis = this.gameObject;
	}
	
	private void Start()
	{
		m_strLevelName = m_mapButton.strLevelName;
		if(PlayerProfile.bLevelUnlocked(m_strLevelName))
		{
			m_goThis.SetActive(false);
		}
		else
		{
			if(m_uiLabel)
			{
				m_uiLabel.text = PlayerProfile.iLevelUnlockValue(m_strLevelName).ToString();
			}
			m_goStarsScore.SetActive(false);
			// Set only here, so stars gained while the map stays open do not change it.
			m_bCanAccess = PlayerProfile.bCanUnlockLevel(m_strLevelName);
			m_colMapButton.enabled = false;
			m_mapButtonBelow.target = m_goThis;
			
			if(m_bCanAccess)
			{
				m_particleIdle.Play();
			}
		}
	}
	
	public void OnClick()
	{
		unlockIfCanAccess();
	}
	
	private void unlockIfCanAccess()
	{
		if(m_bCanAccess)
		{
			m_audioSource.Play();
			// Restores click routing to the level button before the lock hides itself.
			m_mapButtonBelow.target = m_mapButton.gameObject;
			PlayerProfile.unlockLevel(m_strLevelName);
			if(m_particle)
			{
				m_particleIdle.Stop();
				m_particle.Play();
			}
			m_colMapButton.enabled = true;
			StartCoroutine(deactivateWithDelay());
		}
		else
		{
			PlayerProfile.m_buttonClickSound.error();
		}
	}
	
	private IEnumerator deactivateWithDelay()
	{
		yield return new WaitForSeconds(m_fDelay);
		PlayerProfile.m_buttonClickSound.cheat();
		m_goThis.SetActive(false);
		m_goStarsScore.SetActive(true);
	}
}
