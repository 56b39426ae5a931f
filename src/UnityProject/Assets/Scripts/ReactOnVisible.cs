/*
 * Reports true while the given renderer is visible to any camera, including the editor's scene
 * view.
 */
using UnityEngine;

public class ReactOnVisible : ReactOn
{
    public Renderer m_renderVisCheck;
    protected override bool check()
    {
        return m_renderVisCheck.isVisible;
    }
}
