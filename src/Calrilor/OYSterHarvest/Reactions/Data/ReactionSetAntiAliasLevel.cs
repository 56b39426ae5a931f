/*
 * On each react writes the configured anti-aliasing sample count into the global quality settings.
 */
using UnityEngine;

public class ReactionSetAntiAliasLevel : Reaction{
	public int m_iAntiAliasingLevel = 0;


	public override void react()
	{
		QualitySettings.antiAliasing = m_iAntiAliasingLevel;
	}
    

}
