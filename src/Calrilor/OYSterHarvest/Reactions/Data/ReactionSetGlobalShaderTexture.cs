/*
 * On each react sets m_texture as the global shader texture _CloudTex for every shader that reads
 * it.
 */
using UnityEngine;

public class ReactionSetGlobalShaderTexture : Reaction{

	public Texture m_texture;


	public override void react()
	{
		Shader.SetGlobalTexture("_CloudTex", m_texture);
	}
    

}
