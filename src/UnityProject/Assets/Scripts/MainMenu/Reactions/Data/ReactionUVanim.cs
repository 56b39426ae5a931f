/*
 * Sets the material's texture offset between zero and m_v2MaxUV by the incoming progress value. On
 * quit, restores the offset read at Awake.
 */
using UnityEngine;

public class ReactionUVanim : DataReaction{
    
	public Vector2 m_v2MaxUV = Vector2.one;

	public Renderer m_renderMat;

	private Vector2 m_v2StartOffset;

	private Material m_matToChange;

	public override void Awake() {
		base.Awake();
		m_matToChange = m_renderMat.material;
        m_v2StartOffset = m_matToChange.mainTextureOffset;

	}

	public override void react() {
		animate( m_reactionData.m_fValue );
	}

    private void animate(float _fProgress)
    {
        // Example: progress 0.5 with a maximum of (1, 2) gives offset (0.5, 1).
        m_matToChange.mainTextureOffset = Vector2.Lerp(Vector2.zero, m_v2MaxUV, _fProgress);
    }

	private void OnApplicationQuit() {
		m_matToChange.mainTextureOffset = m_v2StartOffset;
	}

}
