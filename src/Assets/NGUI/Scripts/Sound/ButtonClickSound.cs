/*
 * Plays UI feedback sounds and survives scene loads. It wraps its AudioSource in a MiAudioSource,
 * so every clip it plays stays silent while PlayerProfile.m_bSoundOn is false. click, error and
 * cheat play fixed inspector clips, and playOneShot plays any clip.
 */
using UnityEngine;

public class ButtonClickSound : MonoBehaviour 
{
	#region inspector variables
	public AudioClip 	m_audioClick;
	public AudioClip 	m_audioError;
	public AudioClip	m_audioCheat;
	public AudioClip[]	m_arraySfx;
	#endregion
	
	#region private variables
	public AudioSource	m_audioSource;
	
	private MiAudioSource m_miAudioSource;
	#endregion
	
	private void Awake()
	{
		DontDestroyOnLoad(this);
		
		// Needs an AudioSource on the same GameObject; a new MiAudioSource is added on each Awake.
		m_audioSource = GetComponent<AudioSource>();
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
	}
	
	public void click()
	{
		m_miAudioSource.PlayOneShot(m_audioClick);
	}
		
	public void error()
	{
		m_miAudioSource.PlayOneShot(m_audioError);
	}
	
	public void cheat()
	{
		m_miAudioSource.PlayOneShot(m_audioCheat);
	}
	
	public void playOneShot(AudioClip _audioClip)
	{
		m_miAudioSource.PlayOneShot(_audioClip);
	}
}
