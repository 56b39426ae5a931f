/*
 * Enables one list of renderers and then disables the other; a renderer in both lists ends up
 * disabled because the disable pass runs second.
 */
using UnityEngine;

public class ReactionChangeRenderer : Reaction
{
    public Renderer[] m_arrayEnableRenderer;
    public Renderer[] m_arrayDisableRenderer;

    public override void Awake()
    {
        base.Awake();
    }

    public override void react()
    {
        for (int i = 0; i < m_arrayEnableRenderer.Length; i++)
        {
            m_arrayEnableRenderer[i].enabled = true;
        }
        for (int i = 0; i < m_arrayDisableRenderer.Length; i++)
        {
            m_arrayDisableRenderer[i].enabled = false;
        }
    }
}
