/*
 * Slides a bonus panel between a closed y offset and y = 0 and plays one sound the first time the
 * collected star count reaches 1, 2 and 3. Any caller can request opening through the static
 * openBonusView, which sets the shared state and a restart flag. The next OnGUI on the instance
 * turns that flag into a fresh delayClose coroutine, because coroutines run on an instance. Each
 * OnGUI then eases the group's y toward its target and finishes a move by switching state. Once
 * open, a timed coroutine switches to GoingUp after m_fOpenedTime seconds.
 */
using UnityEngine;
using System.Collections;

public class BonusItemDisplay : MonoBehaviour {

	public enum DisplayState {Open, Closed, GoingDown, GoingUp}

	public Texture2D m_tex2DPencil;

	public Texture2D m_tex2DPencilFilled;
	
	public Vector2 m_v2Pencil;
	
	private Rect m_rectPencil;

	public Texture2D m_tex2DCompass;
	
	public Texture2D m_tex2DCompassFilled;
	
	public Vector2 m_v2Compass;
	
	private Rect m_rectCompass;
	
	public Texture2D m_tex2DTriangle;
	
	public Texture2D m_tex2DTriangleFilled;
	
	public Vector2 m_v2Triangle;
	
	private Rect m_rectTriangle;

	private Rect m_rectGroup;
	
	/// <summary>
	/// Static, so openBonusView can change it without an instance. Every BonusItemDisplay therefore
	/// shares one state.
	/// </summary>
	public static DisplayState m_displayState = DisplayState.Closed;

    public float m_fGUIMoveSpeed = 0.04f;
	
	public float m_fYOffset;
	public float m_fXOffset;
	public float m_fOpenedTime = 0.5f;

	private AudioSource m_audioSource;
	private MiAudioSource m_miAudioSource;
		
	public AudioClip m_audioClipAllItems;
	public AudioClip m_audioClipOneItem;
	public AudioClip m_audioClipTwoItems;

	/// <summary>
	/// Set by the static openBonusView and consumed by the next OnGUI. It is the only route from
	/// the static call to StartCoroutine.
	/// </summary>
	private static bool m_bRestartCoroutine;
	
	private bool m_bGotAllSoundPlayed;
	private bool m_bGotTwoSoundPlayed;
	private bool m_bGotOneSoundPlayed;
	
	// Use this for initialization
	public void Awake () {
		setRectangles();
		m_audioSource = GetComponent<AudioSource>();
		m_miAudioSource = MiAudioSource.miAudioSource(gameObject, m_audioSource);
	}

	void setRectangles()
	{
		// Divides the offsets in place, so setRectangles must run only once; a second call would
		// divide them again.
		m_fYOffset /= GUIHelpers.m_fHDDivisor;
		m_fXOffset /= GUIHelpers.m_fHDDivisor;
        m_rectPencil = GUIHelpers.rectFromVectorTex(m_v2Pencil, m_tex2DPencil);
		m_rectCompass = GUIHelpers.rectFromVectorTex(m_v2Compass, m_tex2DCompass);
		m_rectTriangle = GUIHelpers.rectFromVectorTex(m_v2Triangle, m_tex2DTriangle);
		
		m_rectGroup = new Rect(m_fXOffset, m_fYOffset, Screen.width, m_rectTriangle.height);
	}

	public static void openBonusView()
	{
		m_displayState = DisplayState.GoingDown;
        m_bRestartCoroutine = true;
	}
    
	
	IEnumerator delayClose(float _fTime)
	{
		yield return new WaitForSeconds(_fTime);
		m_displayState = DisplayState.GoingUp;
	}

    public void OnGUI()
    {
        if (m_bRestartCoroutine)
        {
            // Stops any earlier timer, so the close countdown restarts from zero on each request.
            StopAllCoroutines();
            StartCoroutine(delayClose(m_fOpenedTime));
            m_bRestartCoroutine = false;
        }

        if (m_displayState == DisplayState.GoingUp && m_rectGroup.y != m_fYOffset)
		{
			// FloorToInt rounds each step down, so while the group is above the target, a step of
			// less than one unit still moves it. For example, y = 10 toward 0 gives 9.6, which
			// rounds to 9.
			m_rectGroup.y = Mathf.FloorToInt(Mathf.Lerp(m_rectGroup.y, m_fYOffset, m_fGUIMoveSpeed));

			if (Mathf.Abs(m_rectGroup.y - m_fYOffset) < 1)
			{
				m_rectGroup.y = m_fYOffset;
				m_displayState = DisplayState.Closed;
			}
			else
				m_displayState = DisplayState.GoingUp;
		}
		if (m_displayState == DisplayState.GoingDown && m_rectGroup.y != 0)
		{
			// CeilToInt rounds upward, so from below zero the group keeps moving by small steps.
			// For example, y = -10 gives -9.6, which rounds to -9.
			m_rectGroup.y = Mathf.CeilToInt(Mathf.Lerp(m_rectGroup.y, 0, m_fGUIMoveSpeed));

			if (Mathf.Abs(m_rectGroup.y) < 1)
			{
				m_rectGroup.y = 0;
				m_displayState = DisplayState.Open;
				// Arms the close timer once the panel is fully open; after m_fOpenedTime the state
				// becomes GoingUp.
				StartCoroutine(delayClose(m_fOpenedTime));
			}
			else
				m_displayState = DisplayState.GoingDown;
		}
		
		if (m_rectGroup.y > m_fYOffset)
		{
			GUI.BeginGroup(m_rectGroup);
			GUI.EndGroup();
		}
		
		// The flags are never reset in this class, so each sound plays at most once per instance.
		// Once all three have played, the star count is no longer read.
		if (!m_bGotAllSoundPlayed || !m_bGotTwoSoundPlayed || !m_bGotOneSoundPlayed)
		{
            int iStarCollected = InGameStats.iStarsCollected;
			
            if (iStarCollected == 1 && !m_bGotOneSoundPlayed)
			{
				m_bGotOneSoundPlayed = true;
				m_miAudioSource.PlayOneShot(m_audioClipOneItem);
			}
            if (iStarCollected == 2 && !m_bGotTwoSoundPlayed)
			{
				m_bGotTwoSoundPlayed = true;
				m_miAudioSource.PlayOneShot(m_audioClipTwoItems);
			}
			if (iStarCollected == 3 && !m_bGotAllSoundPlayed)
			{
				m_bGotAllSoundPlayed = true;
				m_miAudioSource.PlayOneShot(m_audioClipAllItems);
			}
		}
	}
}
