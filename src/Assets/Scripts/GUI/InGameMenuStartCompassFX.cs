/*
 * A menu command that starts the compass particle effect on the in-game menu instance and ignores
 * the offset.
 */
using UnityEngine;

public class InGameMenuStartCompassFX : MiCommand {

	public override void trigger(float _fOffset)
	{
		InGameMenuManager.instance.m_particleSystemCompass.Play();
	}

}
