/*
 * Reports true while this object's position projects inside the main camera's viewport, widened by
 * m_fRimExtens on every side.
 */
using UnityEngine;

public class ReactOnScreenPos : ReactOn
{
    public float m_fRimExtens = 0.1f;

    public override void Awake()
    {
        base.Awake();
    }
    protected override bool check()
    {
        Vector3 v3Post = ActivateCorrectMainCamera.cameraMain.WorldToViewportPoint(m_transThis.position);
        // With a rim of 0.1 the accepted range is -0.1 to 1.1 on both axes, so x = 1.05 counts as
        // on screen and 1.15 does not.
        if (v3Post.x < -m_fRimExtens || v3Post.x > 1 + m_fRimExtens || v3Post.y < -m_fRimExtens || v3Post.y > 1 + m_fRimExtens)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
