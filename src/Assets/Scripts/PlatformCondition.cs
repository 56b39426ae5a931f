using UnityEngine;

/// <summary>
/// Base condition component whose bIsTrue is read by switchers to pick assets per platform.
/// </summary>
public class PlatformCondition : MonoBehaviour
{
	/// <summary>
	/// Static, so every condition in the scene shares one detected platform.
	/// </summary>
	private static PlatformSwitch.Platform	s_platform;

	public PlatformSwitch.Platform			m_platform;

	protected bool							m_bIsTrue;

	public bool bIsTrue { get { return m_bIsTrue; } }

	// Use this for initialization
	protected virtual void Awake()
	{
		getPlatform();

		setCondition();
	}


	// get platform
	protected void getPlatform()
	{
		// get current platform
		s_platform |= PlatformSwitch.Platform.Android;
	}

	// set correct condition
	protected virtual void setCondition()
	{
		// set correct condition
		if(s_platform != 0)
		{
			// Any shared flag bit counts as a match, so one condition can list several platforms.
			m_bIsTrue = (m_platform & s_platform) != 0;
		}
	}
}
