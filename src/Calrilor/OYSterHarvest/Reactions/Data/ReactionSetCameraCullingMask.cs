/*
 * On each react sets this object's camera culling mask to m_mask; the default of -1 shows every
 * layer.
 */
using UnityEngine;

public class ReactionSetCameraCullingMask : Reaction
{
	public LayerMask m_mask = -1;
	
	public override void react()
	{
		camera.cullingMask = m_mask;
	}
	
}
