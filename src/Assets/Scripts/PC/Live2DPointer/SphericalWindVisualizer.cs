/*
 * Draws a fading wind trail as a flat ribbon mesh that follows a chain of Point objects. Callers
 * set m_v3LineStart and m_v3LineEnd and call Init to create a head and a tail point. They then
 * enqueue positions, which go in just before the tail, and dequeue them later; both calls raise
 * m_bUpdateTriangles. Each frame Update parks the tail on its predecessor, lets
 * recreateSubdivision replace alternate points with interpolated samples, and builds two vertices
 * per drawn point. Geometry is rebuilt only when flagged, but colors are written every frame into
 * one of two alternating meshes, and the mesh just colored is handed to the MeshFilter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(MeshRenderer), typeof(MeshFilter))]
public class SphericalWindVisualizer : MonoBehaviour
{
    /// <summary>
    /// Opacity lost per second by each drawn point; at 0.5 a point goes from 1 to 0 in two seconds.
    /// </summary>
    private const float c_fFadeOutTime = 0.5f;
    /// <summary>
    /// Scales segment length into uv: a 400-unit segment at strength 1 adds 400 * 0.00025 = 0.1.
    /// </summary>
    private const float c_fStrengthInfluence = 0.00025f;

    /// <summary>
    /// Subdivision count passed to Interpolate.NewCatmullRom for the points recreateSubdivision
    /// picks; points given 0 stay single.
    /// </summary>
    public int m_iSubdivision = 3;
    /// <summary>
    /// Half the ribbon width: each drawn point becomes two vertices this far to either side, so the
    /// default gives a ribbon 10 units wide.
    /// </summary>
    public float m_fRadius = 5.0f;
    /// <summary>
    /// The renderer is enabled only while the tail's uv is strictly above this, so with the default
    /// 0.1 a tail uv of exactly 0.1 stays hidden.
    /// </summary>
    public float m_fMinVisibleLength = 0.1f;
    public AudioSource m_audioSource;
    private MiAudioSource m_miAudioSource;
    public AudioClip[] m_arraySfxWind;

    private float m_particleSystemAnchorFadeOutTimeCurrent = 0;
    public ParticleSystem m_particleSystemAnchor;
    public float m_particleSystemAnchorFadeOutTime = 1.0f;
    private ParticleSystemRenderer m_particleSystemRenderer;

    /// <summary>
    /// m_mesh receives this frame's colors and m_meshDB is the one shown after the swap in Update;
    /// the two trade places every frame.
    /// </summary>
    private Mesh m_mesh;
    private Mesh m_meshDB;
    private Vector3[] m_arVertices = new Vector3[0];
    private Vector2[] m_arUVs = new Vector2[0];
    private Vector2[] m_arUV2s = new Vector2[0];
    private Color[] m_arColors = new Color[0];
    private int[] m_arTriangles = new int[0];
    /// <summary>
    /// Set by enqueue and dequeue; while false, Update keeps the existing vertices, uvs and
    /// triangles and rewrites only the colors.
    /// </summary>
    private bool m_bUpdateTriangles = true;
    private MeshRenderer m_meshRenderer;
    private MeshFilter m_meshFilter;

    /// <summary>
    /// Ordered chain of control points: index 0 is the head and the last entry is the tail.
    /// Interpolated samples are not stored here but hang off their owning Point.
    /// </summary>
    private List<Point> m_lPoints = new List<Point>();

    /// <summary>
    /// Init reads m_v3LineStart and m_v3LineEnd for the first two points; Update keeps reading
    /// m_v3LineEnd to place m_transFirstObject.
    /// </summary>
    public Vector3 m_v3LineStart;
    public Vector3 m_v3LineLastStart;
    public Vector3 m_v3LineEnd;
    public Transform m_transFirstObject;

    /// <summary>
    /// While true, the tail follows its predecessor and m_transFirstObject tracks m_v3LineEnd. Once
    /// false, the anchor particles fade, and the object is destroyed when two or fewer points
    /// remain.
    /// </summary>
    private bool m_bTarget = true;
    public bool bTarget
    {
        get
        {
            return m_bTarget;
        }
        set
        {
            m_bTarget = value;
        }
    }
    private float m_fTotalLength;

    /// <summary>
    /// Inserts a point between the last two list entries so the tail stays last; Init must have run
    /// so that at least two entries exist. The new uv is the predecessor's uv plus length *
    /// c_fStrengthInfluence / _fStrength, so stronger wind stretches uv less: a 200-unit step at
    /// strength 0.5 adds 0.1.
    /// </summary>
    public Point enqueue(Vector3 _v3Position, float _fStrength)
    {
        Point _point = new Point(_v3Position, m_lPoints[m_lPoints.Count - 2], m_lPoints[m_lPoints.Count - 1]);
        _point.prevPoint.nextPoint = _point;
        _point.nextPoint.prevPoint = _point;
        // prev resolves to the predecessor's last interpolated sample when it has been subdivided,
        // so the length is measured from that sample rather than from the control point.
        float _fLength = (_point.v3Position - _point.prev.v3Position).magnitude;
        _point.uv = _point.prev.uv + _fLength * c_fStrengthInfluence / _fStrength;
        m_fTotalLength += _fLength;
        m_lPoints.Insert(m_lPoints.Count - 1, _point);
        m_bUpdateTriangles = true;
        return _point;
    }
    private Point m_pointLast;
    /// <summary>
    /// Unlinks the given point and drops it from the list. A head left behind by Init or by an
    /// earlier collapse is held in m_pointLast, and it is removed first on the next call as well.
    /// </summary>
    public void dequeue(Point _point)
    {
        if (m_pointLast != null)
        {
            // The lingering head's segments come off m_fTotalLength; if it also had a predecessor,
            // the span that now bridges its neighbours is added back.
            if (m_pointLast.nextPoint != null)
            {
                m_fTotalLength -= (m_pointLast.v3Position - m_pointLast.nextPoint.v3Position).magnitude;
            }

            if (m_pointLast.prevPoint != null)
            {
                m_fTotalLength -= (m_pointLast.v3Position - m_pointLast.prevPoint.v3Position).magnitude;
                if (m_pointLast.nextPoint != null)
                {
                    m_fTotalLength += (m_pointLast.prevPoint.v3Position - m_pointLast.nextPoint.v3Position).magnitude;
                }
            }

            // Requires the lingering head to still have a successor; clearing that successor's
            // back link makes it the new head.
            m_pointLast.nextPoint.prevPoint = null;
            m_lPoints.Remove(m_pointLast);
            m_pointLast = null;
        }

        m_lPoints.Remove(_point);
        if (_point.prevPoint != null)
        {
            _point.prevPoint.nextPoint = _point.nextPoint;
        }

        if (_point.nextPoint != null)
        {
            _point.nextPoint.prevPoint = _point.prevPoint;
        }

        // When only the tail survives, it becomes a new head kept in m_pointLast and a fresh tail
        // is appended at the same position. The list is back to two entries and the length count
        // restarts at zero.
        if (m_lPoints.Count == 1)
        {
            Point _pointNext = new Point(m_lPoints[0].v3Position, null, null);
            _pointNext.prevPoint = m_lPoints[0];
            m_lPoints[0].prevPoint = null;
            m_pointLast = m_lPoints[0];
            m_lPoints.Add(_pointNext);
            m_fTotalLength = 0.0f;
        }

        m_bUpdateTriangles = true;
    }
    /// <summary>
    /// Returns how many points the mesh walk will visit: 1 for each point drawn as itself, or the
    /// sample count for a subdivided point. The argument alternates along the list, starting from
    /// the head's bSubdivide. Each Point latches its choice on its first call, so index shifts
    /// after dequeue do not flip earlier decisions. Linking is a second pass because a point's
    /// samples join neighbours whose own samples may only have been made in the first pass.
    /// </summary>
    private int recreateSubdivision()
    {
        int iReturn = 0;
        bool l_bFlag = m_lPoints[0].bSubdivide;
        foreach (Point v in m_lPoints)
        {
            iReturn += v.createSubdivision(
                (l_bFlag) ? m_iSubdivision : 0
                );
            l_bFlag = !l_bFlag;
        }
        foreach (Point v in m_lPoints)
        {
            v.linkSubdivision();
        }

        return iReturn;
    }

    /// <summary>
    /// Creates both dynamic meshes and shows m_mesh first, caches the anchor's particle renderer
    /// for the fade, and starts one randomly chosen wind clip. m_particleSystemAnchor,
    /// m_audioSource and a non-empty m_arraySfxWind must be assigned.
    /// </summary>
    private void Awake()
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
        m_meshFilter = GetComponent<MeshFilter>();
        m_mesh = new Mesh();
        m_mesh.MarkDynamic();
        m_meshDB = new Mesh();
        m_meshDB.MarkDynamic();
        m_meshFilter.mesh = m_mesh;

        m_particleSystemRenderer = (ParticleSystemRenderer)m_particleSystemAnchor.renderer;

        m_miAudioSource = MiAudioSource.miAudioSource(this.gameObject, m_audioSource);
        m_miAudioSource.setGamePadAudio(false);

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
        // - 1 can be picked.
        m_audioSource.clip = m_arraySfxWind[Random.Range(0, m_arraySfxWind.Length)];
        m_miAudioSource.play();
    }

    /// <summary>
    /// Calling createSubdivision(0) on the head latches it as never subdivided; recreateSubdivision
    /// reads that value at index 0 to begin its alternation. The head is also stored in
    /// m_pointLast, so the first dequeue removes it.
    /// </summary>
    public void Init()
    {
        Point _pointStart = new Point(m_v3LineStart, null, null);
        Point _pointEnd = new Point(m_v3LineEnd, null, null);

        _pointStart.prevPoint = null;
        _pointStart.nextPoint = _pointEnd;
        _pointEnd.prevPoint = _pointStart;
        _pointEnd.nextPoint = null;

        _pointStart.createSubdivision(0);
        m_lPoints.Add(_pointStart);
        m_lPoints.Add(_pointEnd);
        m_pointLast = _pointStart;
    }

    public void Update()
    {
        // Once released and down to head and tail, the whole game object is destroyed.
        if (m_lPoints.Count <= 2 && !bTarget)
        {
            Destroy(this.gameObject);
            return;
        }

        if (bTarget)
        {
            // The tail takes its predecessor's position and uv, so the last segment has zero
            // length and fTotalMaxUV equals the last real point's uv. The visible end is
            // m_transFirstObject, placed at m_v3LineEnd and turned to face away from that
            // predecessor.
            Point _target = m_lPoints[m_lPoints.Count - 1];
            _target.v3Position = _target.prevPoint.v3Position;
            _target.uv = _target.prevPoint.uv;
            m_transFirstObject.position = m_v3LineEnd;

            Vector3 _diff = m_v3LineEnd - _target.prevPoint.v3Position;
            // LookRotation is skipped for a zero vector, which occurs when the line end sits
            // exactly on the last point.
            if (_diff != Vector3.zero) { m_transFirstObject.rotation = Quaternion.LookRotation(_diff); }
        }
        else
        {
            //make anchor dead
            m_particleSystemAnchorFadeOutTimeCurrent += Time.deltaTime;
            // Alpha falls linearly from 1 to 0 over m_particleSystemAnchorFadeOutTime: with 1
            // second it is 0.75 after 0.25 s, and it is clamped to 0 after that second.
            m_particleSystemRenderer.material.color = new Color(1, 1, 1, Mathf.Clamp01((m_particleSystemAnchorFadeOutTime - m_particleSystemAnchorFadeOutTimeCurrent) / m_particleSystemAnchorFadeOutTime));
        }

        if (m_lPoints.Count > 2)
        {
            // Compares the tail's absolute uv, not its distance from the head's uv.
            m_meshRenderer.enabled = m_lPoints[m_lPoints.Count - 1].uv > m_fMinVisibleLength;
            // Already subdivided points return their cached sample count, so frames with no
            // enqueue or dequeue in between give the same iCheck.
            int iCheck = recreateSubdivision();
            // Two vertices per visited point: 5 visited points give 10 vertices and (5 - 1) * 6 =
            // 24 triangle indices.
            int iVertexCount = iCheck * 2;

            if (m_bUpdateTriangles)
            {
                m_arTriangles = new int[(iCheck - 1) * 6];
                m_arVertices = new Vector3[iVertexCount];
                m_arUVs = new Vector2[iVertexCount];
                m_arUV2s = new Vector2[iVertexCount];
            }

            m_arColors = new Color[iVertexCount];
            // The lingering head copies the opacity of the entry after it, and the tail copies its
            // predecessor's; the fOpacity setter also pushes each value into any interpolated
            // samples.
            if (m_pointLast != null)
            {
                m_pointLast.fOpacity = m_lPoints[1].fOpacity;
            }

            m_lPoints[m_lPoints.Count - 1].fOpacity = m_lPoints[m_lPoints.Count - 2].fOpacity;

            // uv2 runs from 0 at the head to 1 at the tail: with head uv 0.2 and tail uv 0.6, a
            // point at uv 0.4 gets 0.5.
            float fTotalMinUV = m_lPoints[0].uv;
            float fTotalMaxUV = m_lPoints[m_lPoints.Count - 1].uv;
            int i = 0;
            // Walks the rendered chain, not the list: first and next step into a point's
            // interpolated samples, so a subdivided control point is replaced by its samples and
            // never visited itself.
            for (Point j = m_lPoints[0].first; i < iCheck && j != null; ++i, j = j.next)
            {
                Point pointPrev = (j.prev == null) ? j : j.prev;
                Point pointNext = (j.next == null) ? j : j.next;
                int iIndex = i * 2;
                int iIndexPair = iIndex + 1;

                j.fOpacity = Mathf.Clamp01(
                    j.fOpacity - c_fFadeOutTime * Time.deltaTime
                    );
                m_arColors[iIndex] = m_arColors[iIndexPair] = new Color(j.fOpacity, j.fOpacity, j.fOpacity, j.fOpacity);

                if (m_bUpdateTriangles)
                {
                    int iIndexPrev = iIndex - 1;
                    int iTriangle = i - 1;
                    int iTriangleStart = iTriangle * 6;

                    // Segment i joins pair i - 1 (indices 2i - 2 and 2i - 1) to pair i (2i and 2i
                    // + 1); for i = 1 the triangles are (2, 1, 0) and (1, 2, 3).
                    if (i > 0)
                    {
                        m_arTriangles[iTriangleStart + 0] = iIndex;
                        m_arTriangles[iTriangleStart + 1] = iIndexPrev;
                        m_arTriangles[iTriangleStart + 2] = iIndex - 2;
                        m_arTriangles[iTriangleStart + 3] = iIndexPrev;
                        m_arTriangles[iTriangleStart + 4] = iIndex;
                        m_arTriangles[iTriangleStart + 5] = iIndexPair;
                    }

                    // The tangent comes from the neighbours on both sides, or from one side at the
                    // ends, and is turned 90 degrees about world up. A tangent along +Z therefore
                    // gives side offsets along +X.
                    Vector3 v3Direction = (pointNext.v3Position - pointPrev.v3Position).normalized;
                    Vector3 v3Normal = Quaternion.AngleAxis(90, Vector3.up) * v3Direction;
                    m_arVertices[iIndex] = j.v3Position - v3Normal * m_fRadius;
                    m_arVertices[iIndexPair] = j.v3Position + v3Normal * m_fRadius;
                    m_arUVs[iIndex] = new Vector2(0, j.uv);
                    m_arUVs[iIndexPair] = new Vector2(1, j.uv);
                    m_arUV2s[iIndex] = new Vector2(0, (j.uv - fTotalMinUV) / (fTotalMaxUV - fTotalMinUV));
                    m_arUV2s[iIndexPair] = new Vector2(1, (j.uv - fTotalMinUV) / (fTotalMaxUV - fTotalMinUV));
                }
            }

            // Both meshes get the same geometry, so whichever one is shown after the swap matches.
            if (m_bUpdateTriangles)
            {
                m_mesh.Clear();
                m_mesh.vertices = m_arVertices;
                m_mesh.uv = m_arUVs;
                m_mesh.uv2 = m_arUV2s;
                m_mesh.triangles = m_arTriangles;

                m_meshDB.Clear();
                m_meshDB.vertices = m_arVertices;
                m_meshDB.uv = m_arUVs;
                m_meshDB.uv2 = m_arUV2s;
                m_meshDB.triangles = m_arTriangles;

                m_bUpdateTriangles = false;
            }

            // Only the mesh in m_mesh gets this frame's colors; after the swap it is the one given
            // to the filter, and the other buffer is recolored next frame.
            m_mesh.colors = m_arColors;
            Mesh meshTemp = m_mesh;
            m_mesh = m_meshDB;
            m_meshDB = meshTemp;
            m_meshFilter.sharedMesh = m_meshDB;
        }
        else
        {
            // With only head and tail there is no segment to draw, so the mesh held in m_mesh is
            // emptied.
            m_mesh.Clear();
            m_mesh.vertices = null;
            m_mesh.triangles = null;
            m_mesh.uv1 = null;
            m_mesh.uv2 = null;
            m_mesh.colors = null;
        }
    }

    /// <summary>
    /// Control point that can own interpolated samples. prevPoint and nextPoint are the raw control
    /// links, while prev and next resolve through samples, returning the neighbour's last or first
    /// sample when it has any.
    /// </summary>
    [System.Serializable]
    public class Point
    {
        public Vector3 v3Position;
        private float m_fOpacity;
        public float fOpacity
        {
            get
            {
                return m_fOpacity;
            }
            set
            {
                // The value is pushed into every interpolated sample, so setting a control point's
                // opacity overrides its samples' own fade.
                foreach (Point v in m_arInterpolated)
                {
                    v.fOpacity = value;
                }

                m_fOpacity = value;
            }
        }
        public float uv;
        private Point m_prev;
        private Point m_next;

        /// <summary>
        /// Empty until createSubdivision succeeds; field initializers run before the constructor
        /// body, so the fOpacity setter in the constructors loops over an empty array.
        /// </summary>
        private Point[] m_arInterpolated = new Point[0];
        private bool m_bSubdivided = false;
        /// <summary>
        /// Null until the first createSubdivision call decides it; the decision is then kept for
        /// the point's lifetime.
        /// </summary>
        private bool? m_bSubdivide = null;
        public bool bSubdivide
        {
            get
            {
                return (m_bSubdivide != null && (bool)m_bSubdivide == true) ? true : false;
            }
        }

        public Point(Vector3 _v3Position, Point _prev, Point _next)
        {
            v3Position = _v3Position;
            fOpacity = 1;
            m_prev = _prev;
            m_next = _next;
        }

        public Point()
        {
            v3Position = Vector3.zero;
            fOpacity = 1;
        }

        public Point prevPoint
        {
            get
            {
                return m_prev;
            }
            set
            {
                m_prev = value;
            }
        }

        public Point nextPoint
        {
            get
            {
                return m_next;
            }
            set
            {
                m_next = value;
            }
        }

        public Point prev
        {
            get
            {
                return (m_prev == null) ? null : m_prev.last;
            }
        }

        public Point next
        {
            get
            {
                return (m_next == null) ? null : m_next.first;
            }
        }

        public Point first
        {
            get
            {
                if (m_arInterpolated.Length == 0)
                {
                    return this;
                }

                return m_arInterpolated[0];
            }
        }

        public Point last
        {
            get
            {
                if (m_arInterpolated.Length == 0)
                {
                    return this;
                }

                return m_arInterpolated[m_arInterpolated.Length - 1];
            }
        }

        /// <summary>
        /// Returns how many points this control point contributes to the mesh walk: 1 when drawn as
        /// itself, otherwise its sample count. Chain ends and points given 0 latch as never
        /// subdivided. A point whose successor is the tail returns 1 until another point is
        /// enqueued after it. Samples are made once and then cached.
        /// </summary>
        public int createSubdivision(int _iSubdivision)
        {
            if (m_bSubdivide == null)
            {
                m_bSubdivide = ((_iSubdivision == 0 || m_prev == null || m_next == null) ? false : true);
            }
            if (!m_bSubdivided && m_next != null && m_next.nextPoint == null)
            {
                return 1;
            }

            if (m_bSubdivide == null || !(bool)m_bSubdivide)
            {
                return 1;
            }

            if (m_bSubdivided == true)
            {
                return m_arInterpolated.Length;
            }

            if (m_next == null || m_prev == null)
            {
                return 1;
            }

            // Samples come from a curve through the previous, this and the next control positions;
            // the first and last samples are dropped.
            float fInterval = m_next.uv - m_prev.uv;
            Vector3[] arV = { m_prev.v3Position, v3Position, m_next.v3Position };
            IEnumerable<Vector3> iterPositions = Interpolate.NewCatmullRom(arV, _iSubdivision, false);
            List<Vector3> lPositions = new List<Vector3>(iterPositions);
            m_arInterpolated = new Point[lPositions.Count - 2];

            int i = 0;
            int j = 0;
            // The neighbours' uv span is split evenly over the kept samples: prev uv 0, next uv 1
            // and 4 samples give 0.25, 0.5, 0.75 and 1.0.
            fInterval /= m_arInterpolated.Length;
            foreach (Vector3 v in lPositions)
            {
                ++i;
                if (i == 1 || i == lPositions.Count)
                {
                    continue;
                }

                m_arInterpolated[j] = new Point(v, null, null);
                m_arInterpolated[j].uv = m_prev.uv + (j + 1) * fInterval;

                ++j;
            }

            m_bSubdivided = true;
            return m_arInterpolated.Length;
        }

        /// <summary>
        /// Chains the samples to each other and to the neighbouring control points' last and first
        /// samples, so walks over next and prev pass through subdivided points.
        /// </summary>
        public void linkSubdivision()
        {
            for (int i = 0; i < m_arInterpolated.Length; ++i)
            {
                if (i == 0)
                {
                    m_arInterpolated[i].prevPoint = (m_prev == null) ? null : m_prev.last;
                }
                else
                {
                    m_arInterpolated[i].prevPoint = m_arInterpolated[i - 1];
                }
                if (i == m_arInterpolated.Length - 1)
                {
                    m_arInterpolated[i].nextPoint = (m_next == null) ? null : m_next.first;
                }
                else
                {
                    m_arInterpolated[i].nextPoint = m_arInterpolated[i + 1];
                }
            }
        }
    }
}
