using UnityEngine;

#pragma warning disable 0108
/// <summary>
/// Updates the shadow of BonusItems every frame. The difference to SetOnce is that this script 
/// adjust it to the terrain aswell as to the terrainobjects.
/// </summary>
public class ShadowPositionSetter : Reaction
{
    #region PublicVariables
    /// <summary>
    /// Reference to the shadows transform.
    /// </summary>
    public Transform  m_transShadow;
    /// <summary>
    /// Reference to the objects rigidbody. If m_bStartOnly is set to false, then the shadow will move if its rigidbody has been moved after sleeping for a while.
    /// </summary>
    public Rigidbody  m_rigidThis;
    /// <summary>
    /// Determines if the shadow should be set once at the beginning or each update. If this value is true, then the update value will be ignored.
    /// </summary>
    public bool       m_bStartOnly;
    /// <summary>
    /// Define how many frames should be skipped between shadowpositioning! Less means smoother animations but more work.
    /// </summary>
    public int        m_iUpdates = 3;
    #endregion

    #region PrivateVariables
    /// <summary>
    /// Number of this frame.
    /// </summary>
    private int       m_iCurrentUpdate;
    #endregion

    public override void Awake()
    {
        base.Awake();
        //update start
        if (m_iUpdates > 0)
        {
            // The counter shared in PlayerProfile gives each instance the next phase modulo
            // m_iUpdates, spreading raycasts over frames. Example with 3: instances get 1, 2, 0,
            // 1, and so on.
            PlayerProfile.m_iShadowPositionSetterUpdateStart = (PlayerProfile.m_iShadowPositionSetterUpdateStart + 1) % m_iUpdates;
            m_iCurrentUpdate = PlayerProfile.m_iShadowPositionSetterUpdateStart;
        }

        // Only dynamic shadows need a rigidbody and a separate shadow transform.
        if (!m_bStartOnly && enabled)
        {
            if (m_rigidThis == null)
            {
                m_rigidThis = m_transThis.rigidbody;
                if (m_rigidThis == null) { Debug.Log("no rigidbody found"); }
            }

            if(m_transShadow == null)
            { 
                Debug.LogError("ShadowPositionSetter without Shadow!");
                enabled = false;
            }
        }
        else if (m_bStartOnly)
        {
            // In start-only mode this object is itself the shadow: it is placed once and never
            // updated.
            enabled = false;
            m_transShadow = transform;
            setOnce();
        }
    }

    private void Update()
    {
        // Shadows of sleeping rigidbodies are left in place, but the frame counter still advances.
        if (m_rigidThis == null || !m_rigidThis.IsSleeping())
        {
            // The counter is set to -1 after a full pass and incremented below, so a raycast runs
            // every m_iUpdates + 1 frames. Example: 3 gives every fourth frame.
            if (m_iCurrentUpdate >= m_iUpdates)
            {
                Vector3 v3Position = m_transThis.position;
                RaycastHit hit;
                // The ray length is the negated s_iDepthOfTerrain. On a miss, the shadow keeps its
                // previous height.
                if (Physics.Raycast(m_transThis.position, Vector3.down, out hit, -s_iDepthOfTerrain, c_flagGround))
                {
                    v3Position.y = hit.point.y;
                }
                else
                {
                    v3Position.y = m_transShadow.position.y;
                }

                m_transShadow.position = v3Position;
                m_transShadow.rotation = new Quaternion(0, m_transThis.rotation.y, 0, m_transThis.rotation.w);
                m_iCurrentUpdate = -1;
            }
            else
            {
                // Between raycasts only x and z follow the object; the height stays from the last
                // hit.
                Vector3 v3New = m_transThis.position;
                v3New.y = m_transShadow.position.y;
                m_transShadow.position = v3New;
            }
        } //if
        m_iCurrentUpdate++;
    }

    /// <summary>
    /// Forces an immediate full update and restarts the frame count, so the next raycast waits a
    /// full cycle.
    /// </summary>
    public override void react()
    {
        Vector3 v3Position = m_transThis.position;
        RaycastHit hit;
        if (Physics.Raycast(m_transThis.position, Vector3.down, out hit, -s_iDepthOfTerrain, c_flagGround))
        {
            v3Position.y = hit.point.y;
        }
        else
        {
            v3Position.y = m_transShadow.position.y;
        }

        m_transShadow.position = v3Position;
        m_transShadow.rotation = new Quaternion(0, m_transThis.rotation.y, 0, m_transThis.rotation.w);
        m_iCurrentUpdate = -1;

    }

    /// <summary>
    /// The shadow gets setup once: In Update i.e. when the owner is set unactive when position and rotation are set back once. The shadow should only rotate arround Y because the ownerobject is no simulated object it does not use a rigidbody. The ownerobject here basicly only used for a position value, but the rotation gets not over written in Update.
    /// </summary>
    private void setOnce()
    {
        Vector3 v3Position = m_transThis.position;
        RaycastHit hit;
        // The ray starts at height 0 instead of at the object, so only ground below zero is found.
        if (Physics.Raycast(new Vector3(m_transThis.position.x, 0, m_transThis.position.z), Vector3.down, out hit, -s_iDepthOfTerrain, c_flagGround))
        {
            v3Position.y = hit.point.y;
        }
        else
        {
            v3Position.y = m_transShadow.position.y;
        }

        m_transShadow.position = v3Position;
        m_transShadow.eulerAngles = new Vector3(0, m_transThis.eulerAngles.y,0);
    }
}
#pragma warning restore 0108
