/*
 * Extends the platform test with a screen-resolution test. The condition holds only when the
 * platform matches and the width and height of Screen.currentResolution both satisfy their
 * comparisons against m_iWidth and m_iHeight. Awake repeats the base steps instead of calling
 * base.Awake, so setCondition runs once.
 */
using UnityEngine;


public class ResolutionCondition : PlatformCondition
{
	public int								m_iWidth;
	public ConditionOperator				m_widthCondition;

	public int								m_iHeight;
	public ConditionOperator				m_heightCondition;


	protected override void Awake()
	{
		getPlatform();

		setCondition();
	}

	protected override void setCondition()
	{
		base.setCondition();

		Vector2 vRes = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);

		bool bWidth = bCheckCondition(vRes.x, m_widthCondition, m_iWidth);
		bool bHeight = bCheckCondition(vRes.y, m_heightCondition, m_iHeight);

		m_bIsTrue = m_bIsTrue && bWidth && bHeight;
	}

	/// <summary>
	/// Compares _fA with _fB; for example, 1920 GreaterEqual 1280 is true. NotEqual and any
	/// unlisted operator both use !=.
	/// </summary>
	public static bool bCheckCondition(float _fA, ConditionOperator _condition, float _fB)
	{
		bool bResult = false;

		switch(_condition)
		{
		case ConditionOperator.Smaller:
			bResult = _fA < _fB;
			break;
		case ConditionOperator.SmallerEqual:
			bResult = _fA <= _fB;
			break;
		case ConditionOperator.Equal:
			bResult = _fA == _fB;
			break;
		case ConditionOperator.GreaterEqual:
			bResult = _fA >= _fB;
			break;
		case ConditionOperator.Greater:
			bResult = _fA > _fB;
			break;
		case ConditionOperator.NotEqual:
		default:
			bResult = _fA != _fB;
			break;
		}

		return bResult;
	}
}
