/*
 * Shows how many stars have been collected in a level. Awake makes the latest instance the static
 * StarsManager.instance and wraps the object's AudioSource in a MiAudioSource.
 * updateStarsCollectedInterface reads InGameStats.iStarsCollected. For 1 to 3 it plays that star's
 * particles and sound and swaps its sprite; any other count logs an error.
 */
using UnityEngine;

public class StarsManager : MonoBehaviour 
{
	public float 					m_fShowStarsDuration = 2f;
	
	public UISprite 				m_uiSpriteStar1;
	public UISprite 				m_uiSpriteStar2;
	public UISprite 				m_uiSpriteStar3;

	public UIPlayTween[]			m_uiPlayTweenStars;	
	/// <summary>
	/// This array and the star tween array are read by star count, so the particle array needs at
	/// least three entries.
	/// </summary>
	public ParticleSystem[]			m_psStarsCollect;
	
	public string					m_starCollectedSpriteName;
	
	private AudioSource				m_audioSource;
	public AudioClip				m_audioClipCollectable;
	public AudioClip				m_AudioClip1Star;
	public AudioClip				m_AudioClip2Stars;	
	public AudioClip				m_AudioClip3Stars;

	private static StarsManager m_instance = null;		public static StarsManager instance 		{ get { return m_instance; } }
	
	private MiAudioSource			m_miAudioSource;

	private void Awake()
	{
		m_instance = this;
		
		// audio is the legacy Component shortcut for the attached AudioSource.
		m_audioSource = audio;
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
	}

	public void playCollectableSound()
	{
		m_miAudioSource.PlayOneShot(m_audioClipCollectable);
	}

	public void updateStarsCollectedInterface() 	
	{
		UISprite uiSpriteStar = null;
		switch(InGameStats.iStarsCollected)
		{
		case 1:
			uiSpriteStar = m_uiSpriteStar1;
			m_psStarsCollect[0].Play();
			m_miAudioSource.PlayOneShot(m_AudioClip1Star);
			break;
		case 2:
			uiSpriteStar = m_uiSpriteStar2;
			m_psStarsCollect[1].Play();
			m_miAudioSource.PlayOneShot(m_AudioClip2Stars);
			break;
		case 3:
			uiSpriteStar = m_uiSpriteStar3;	
			m_psStarsCollect[2].Play();
			m_miAudioSource.PlayOneShot(m_AudioClip3Stars);
			break;
		default:
			break;
		}
		
		if(uiSpriteStar != null)
		{
			// "##" in the sprite name is replaced by the count, so a name "star_##" with 2 stars
			// becomes "star_2".
			uiSpriteStar.spriteName = m_starCollectedSpriteName.Replace("##", InGameStats.iStarsCollected.ToString());
		}
		else
			Debug.LogError("Something went very wrong - too many stars in the scene?");
	}
}
