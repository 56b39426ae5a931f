using UnityEngine;

/// <summary>
/// Updates the rotation of the shadow of BonusItems every frame, so that it only follows
/// the rotation around the Y axis.
/// </summary>
public class ShadowBonusItems : GameMonoBehaviour 
{
    #region PublicVariables
    /// <summary>
    /// Reference to the shadows transform.
    /// </summary>
    public Transform  m_transShadow;
    #endregion

    public override void Awake()
    {
        base.Awake();
        // With no shadow assigned, Update would dereference null every frame, so the component
        // turns itself off.
        if(m_transShadow == null)
        { 
            Debug.LogError("ShadowPositionSetter without Shadow!");
            enabled = false;
        }
    }

    private void Update()
    {
        // Keeping only the y and w components drops pitch and roll, so the shadow turns with the
        // item around Y only.
        m_transShadow.rotation = new Quaternion(0,m_transThis.rotation.y,0,m_transThis.rotation.w);
    }
}
