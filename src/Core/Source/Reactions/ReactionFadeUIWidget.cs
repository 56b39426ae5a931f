/*
 * Fades a UI widget or panel in or out over m_fDuration seconds, and the direction alternates on
 * each firing. react enables the component and flips the direction; Update then moves alpha by
 * deltaTime / m_fDuration per frame until it passes 0 or 1, sets the exact end value and disables
 * itself. When both are assigned, alpha is read from the widget but written to both.
 */
using UnityEngine;

public class ReactionFadeUIWidget : Reaction
{
	public enum FadeDirection
	{
		In,
		Out,
	}


	public float m_fDuration;
	
	public GameObject m_goColliderObject;
	public UIWidget m_uiWidget;
	public UIPanel  m_uiPanel;

	private FadeDirection m_fadeDirectionCurrent;
	public  FadeDirection m_fadeDirectionInitial;
	
	private void  Awake()
	{
		base.Awake();
		// Starts opposite to m_fadeDirectionInitial because react flips the direction before the
		// first fade, so that fade goes the initial way.
		m_fadeDirectionCurrent = m_fadeDirectionInitial == FadeDirection.In ? FadeDirection.Out : FadeDirection.In;
		enabled = false;
	}

	private void  Update()
	{
		float l_fAlpha = m_uiWidget != null ? m_uiWidget.alpha : m_uiPanel.alpha;

		float l_fNewAlpha;
		
		if (m_fDuration != 0)
		{
			l_fNewAlpha = m_fadeDirectionCurrent == FadeDirection.In ? l_fAlpha + (1 / m_fDuration) * RealTime.deltaTime : l_fAlpha - (1 / m_fDuration) * RealTime.deltaTime;
		}
		else
		{
			// A zero duration jumps straight to the end value in a single frame.
			l_fNewAlpha = m_fadeDirectionCurrent == FadeDirection.In ? 1.0f : 0.0f;
		}

		if (l_fNewAlpha <= 0 && m_fadeDirectionCurrent == FadeDirection.Out)
		{
			if (m_goColliderObject != null)
			{
				m_goColliderObject.SetActive(false);
			}
			
			if (m_uiPanel != null)
			{
				m_uiPanel.alpha = 0;
			}

			if (m_uiWidget != null)
			{
				m_uiWidget.alpha = 0;
			}
			
			enabled = false;
		}
		else if (l_fNewAlpha >= 1 && m_fadeDirectionCurrent == FadeDirection.In)
		{
			if (m_uiPanel != null)
			{
				m_uiPanel.alpha = 1;
			}
			if (m_uiWidget != null)
			{
				m_uiWidget.alpha = 1;
			}
			enabled = false;
		}
		else
		{
			if (m_uiPanel != null)
			{
				m_uiPanel.alpha = l_fNewAlpha;
			}
			if (m_uiWidget != null)
			{
				m_uiWidget.alpha = l_fNewAlpha;
			}
		}
	}
	
	public override void  react()
	{
		enabled = true;
		
		
		if (m_goColliderObject != null)
		{
			m_goColliderObject.SetActive(true);
		}

		m_fadeDirectionCurrent = m_fadeDirectionCurrent == FadeDirection.In ? FadeDirection.Out : FadeDirection.In;
	}
}
