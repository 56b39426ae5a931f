using UnityEngine;

/// <summary>
/// Wraps an AudioSource so that it plays only while PlayerProfile.m_bSoundOn is true, with an
/// optional second source repeating each play. The static miAudioSource adds a new component to the
/// given GameObject on every call and binds the source to it.
/// </summary>
public class MiAudioSource : MonoBehaviour 
{
	private AudioSource m_audioSource;
	private AudioSource m_audioSourceSecondary;
	private bool		m_bUseSecondary = false;
	
	public AudioSource audioSource { get { return m_audioSource; } set { m_audioSource = value; }}
	
	public static MiAudioSource miAudioSource(GameObject _go, AudioSource _audioSource)
	{
		MiAudioSource miSoundMusic = null;
		
		miSoundMusic = _go.AddComponent<MiAudioSource>();
		miSoundMusic.m_audioSource = _audioSource;
		
		return miSoundMusic;
	}

	public void play()
	{
		if(PlayerProfile.m_bSoundOn)
		{
			m_audioSource.Play();
			if(m_bUseSecondary)
			{
				// The second source takes the primary's clip before playing, so both play the same
				// sound.
				m_audioSourceSecondary.clip = m_audioSource.clip;
				m_audioSourceSecondary.Play();
			}
		}
	}
	
	public void PlayOneShot(AudioClip _aClip)
	{
		if(PlayerProfile.m_bSoundOn)
		{
			m_audioSource.PlayOneShot(_aClip);
			if(m_bUseSecondary)
			{
				m_audioSourceSecondary.PlayOneShot(_aClip);
			}
		}
	}
	
	public void setGamePadAudio(bool _bGamePadOnly)
	{
	}
}
