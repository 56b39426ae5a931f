using UnityEngine;

public class TreeSpawn : GameMonoBehaviour 
{
    #region PrivateVariables
    /// <summary>
    /// Last visible tree position. On this transform it gets pushed back.
    /// </summary>
    public Transform  m_tansTree;
    /// <summary>
    /// Position to the ground of m_tansTree where the tree gets pushed back.
    /// </summary>
    private Vector3 m_v3SpawnPos;
    /// <summary>
    /// Rotation of the tree when receiving this object. It's the spawn rotation.
    /// </summary>
    private Quaternion m_quatSpawnRot;
    /// <summary>
    /// Renderer of m_transTree.
    /// </summary>
    public Renderer m_renderVisCheck;
    /// <summary>
    /// Reference to the growup animation of the tree.
    /// </summary>
    public Animation  m_animTree;
    #endregion

    #region Public
    /// <summary>
    /// The interval in which the check for visibility should work.
    /// </summary>
    public float      m_fSpawnInterval = 3;
    /// <summary>
    /// How long the tree was not viseble.
    /// </summary>
    private float     m_fNotVisibleTime;
    private bool      m_bCheckVis = true;
    #endregion


    public override void Awake()
    {
        base.Awake();
        // The spawn pose is taken once, from the tree's starting transform.
        m_v3SpawnPos = m_tansTree.position;        
        m_quatSpawnRot = m_tansTree.rotation;       
    }

    /// <summary>
    /// Checks if the tree is visible. If not for a defined time, then its position and rotation gets reset and the growall animation is played.
    /// </summary>
    public void FixedUpdate()
    {
        if (m_bCheckVis)
        {
            // isVisible is true while any camera renders the tree, including the editor scene
            // view.
            if (!m_renderVisCheck.isVisible)
            { m_fNotVisibleTime += Time.deltaTime; }
            else
            { m_fNotVisibleTime = 0; }

            // Respawns only after the tree has been out of view for m_fSpawnInterval seconds in a
            // row.
            if (m_fNotVisibleTime >= m_fSpawnInterval)
            {
                spawn();
                m_fNotVisibleTime = 0;
            }
        }
        else
        {
            // Waits for the grow animation to end before showing the tree again and resuming
            // visibility checks.
            if (!m_animTree.isPlaying)
            {
                m_animTree.Play("idle");
                m_tansTree.gameObject.SetActive(true);
                // Gravity off and body asleep, so the tree rests at its spawn pose.
                m_tansTree.rigidbody.useGravity = false;
                m_tansTree.rigidbody.Sleep();
                m_bCheckVis = true;
            }
        }
    }

    private void spawn()
    {
        m_bCheckVis = false;
        // Hidden while it is moved back and while the grow animation starts.
        m_tansTree.gameObject.SetActive(false);
        m_animTree.Stop();
        m_tansTree.position = m_v3SpawnPos;
        m_tansTree.rotation = m_quatSpawnRot;
        m_animTree.Play("grow");
    }
}
