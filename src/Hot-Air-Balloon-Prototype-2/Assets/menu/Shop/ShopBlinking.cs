/*
 * Makes a sprite pulse by multiplying a stored colour, alpha included, by a curve sampled on real
 * time, so it keeps blinking even when the time scale is zero.
 */
using UnityEngine;

public class ShopBlinking : MonoBehaviour
{
	public float m_fSpeed = 1;
	
	public AnimationCurve m_acAnimationCurve;
	
	public UISprite m_uiSprite;
	private Color m_savedColor;
	
	
	private void Awake()
	{
		m_savedColor = m_uiSprite.color;
	}
	
	
	public void updateSavedColor(Color _color)
	{
		m_savedColor = _color;
	}
	
	private void Update()
	{
		float fEvaluation = m_acAnimationCurve.Evaluate(Time.realtimeSinceStartup * m_fSpeed);
		
		m_uiSprite.color = m_savedColor * fEvaluation;
	}
	
	
}
