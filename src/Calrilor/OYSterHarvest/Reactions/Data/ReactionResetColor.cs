/*
 * Remembers the material color at Awake and restores it on each react, undoing color changes made
 * to this renderer's material instance.
 */
using UnityEngine;

public class ReactionResetColor : Reaction{

	public Renderer 	m_renderToChange;

	private Color		m_color;
	private Material	m_matToChange;

	public override void Awake() {
		base.Awake();
		enabled = false;
		m_matToChange = m_renderToChange.material;
		m_color = m_matToChange.color;
	}

	public override void react() {
		m_matToChange.color = m_color;
	}

}
