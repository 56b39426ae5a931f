/*
 * Draws a wind trail as a flat ribbon mesh over an append-only chain of Points and fades it out
 * from the head. enqueue links each new point after the last one. Update fades every point at a
 * rate that grows with trail length, and removes faded points through dequeue once they are the
 * head. Geometry is rebuilt only when the chain changes, and each point's side vertices are
 * smoothed and frozen once three points follow it. Colors go every frame into one of two
 * alternating meshes, and after release a Destroy state fades the audio, then destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(MeshRenderer), typeof(MeshFilter))]
public class SphericalWindVisualizerEx : MonoBehaviour
{
    /// <summary>
    /// uv gained per unit of length, divided by strength: a 20-unit step at strength 2 adds 20 *
    /// 0.1 / 2 = 1.
    /// </summary>
    private const float c_fStrengthInfluence = 0.1f;

    public AudioSource m_audioSource;
    private MiAudioSource m_miAudioSource;
    public AudioClip[] m_arraySfxWind;
    /// <summary>
    /// Counts down from m_fAudioFadeOutTime in the Destroy state, and the volume is set as a
    /// fraction of it.
    /// </summary>
    private float m_fCurrentAudioFadeOutTime;
    public float m_fAudioFadeOutTime = 1.0f;

    /// <summary>
    /// Two meshes with the same geometry: first gets this frame's colors, then they swap and the
    /// filter shows second.
    /// </summary>
    private Pair<Mesh, Mesh> m_pairMesh;
    private MeshFilter m_meshFilter;
    public MeshRenderer m_meshRenderer;
    /// <summary>
    /// Base opacity loss per second, scaled in Update by the trail length.
    /// </summary>
    public float c_fFadeOutTime = 0.3f;
    public float m_fRadius = 5.0f;
    private Vector3[] m_arVertices = new Vector3[0];
    private Vector2[] m_arUVs = new Vector2[0];
    private Vector2[] m_arUV2s = new Vector2[0];
    private Color[] m_arColors = new Color[0];
    private int[] m_arTriangles = new int[0];
    private bool m_bUpdateTriangles = true;

    private List<Point> m_lPoints = new List<Point>();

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
    /// <summary>
    /// Sum of segment lengths: enqueue adds each new segment and dequeue subtracts the removed
    /// head's segment; Update uses it to speed up fading.
    /// </summary>
    private float m_fTotalLength;

    /// <summary>
    /// Starts at Default, the enum's first value; nothing switches back once Destroy is entered.
    /// </summary>
    private State m_eState;
    private enum State
    {
        Default,
        Destroy,
    }

    /// <summary>
    /// Appends a point after the current last one; the first point of an empty chain gets uv 0 and
    /// resets the length. Each later point's uv is its predecessor's uv plus length *
    /// c_fStrengthInfluence / _fStrength, so weaker wind stretches uv further over the same
    /// distance.
    /// </summary>
    public Point enqueue(Vector3 _v3Position, float _fStrength)
    {
        Point _point = null;
        if (m_lPoints.Count != 0)
        {
            _point = new Point(_v3Position, m_lPoints[m_lPoints.Count - 1], null);
            _point.prev.next = _point;
            float _fLength = (_point.v3Position - _point.prev.v3Position).magnitude;
            _point.uv = _point.prev.uv + _fLength * c_fStrengthInfluence / _fStrength;
            m_fTotalLength += _fLength;
            m_lPoints.Add(_point);
        }
        else
        {
            _point = new Point(_v3Position, null, null);
            _point.uv = 0;
            m_lPoints.Add(_point);
            m_fTotalLength = 0;
        }
        m_bUpdateTriangles = true;
        return _point;
    }
    /// <summary>
    /// Removes the point only when it is the head (no prev); any other point is ignored. The
    /// successor's back link is cleared so it becomes the new head, and its segment comes off
    /// m_fTotalLength.
    /// </summary>
    public void dequeue(Point _point)
    {
        if (_point.prev != null) { return; }
        m_lPoints.Remove(_point);
        if (_point.next != null)
        {
            m_fTotalLength -= (_point.v3Position - _point.next.v3Position).magnitude;
            _point.next.prev = null;
        }
        m_bUpdateTriangles = true;
    }
    /// <summary>
    /// Works like dequeue(Point) but removes by list index, which must be the point's own index. It
    /// reports whether anything was removed so that the caller's loop can step back.
    /// </summary>
    public bool dequeue(Point _point, int _iIndex)
    {
        if (_point.prev != null) { return false; }
        m_lPoints.RemoveAt(_iIndex);
        if (_point.next != null)
        {
            m_fTotalLength -= (_point.v3Position - _point.next.v3Position).magnitude;
            _point.next.prev = null;
        }
        m_bUpdateTriangles = true;

        return true;
    }

    /// <summary>
    /// Creates both dynamic meshes, shows the first, starts a random wind clip and arms the audio
    /// fade timer; m_audioSource and a non-empty m_arraySfxWind must be assigned.
    /// </summary>
    private void Awake()
    {
        m_meshFilter = GetComponent<MeshFilter>();
        m_pairMesh.first = new Mesh();
        m_pairMesh.second = new Mesh();
        m_pairMesh.first.MarkDynamic();
        m_pairMesh.second.MarkDynamic();
        m_meshFilter.mesh = m_pairMesh.first;

        m_miAudioSource = MiAudioSource.miAudioSource(this.gameObject, m_audioSource);
        m_miAudioSource.setGamePadAudio(false);

        m_audioSource.clip = m_arraySfxWind[Random.Range(0, m_arraySfxWind.Length)];
        m_miAudioSource.play();

        m_fCurrentAudioFadeOutTime = m_fAudioFadeOutTime;
    }

    public void Update()
    {
        switch (m_eState)
        {
            case State.Default:
                // After release, a trail of two or fewer points moves to Destroy without drawing
                // this frame.
                if (m_lPoints.Count <= 2 && !bTarget)
                {
                    m_eState = State.Destroy;
                    return;
                }

                for (int i = 0; i < m_lPoints.Count; ++i)
                {
                    // Fade speed scales with trail length, with a floor at 80. At the default 0.3,
                    // a trail up to 80 long loses 0.24 per second (about 4.2 s to vanish), while a
                    // 200-long trail loses 0.6 per second (about 1.7 s).
                    m_lPoints[i].fOpacity = Mathf.Clamp01(
                        m_lPoints[i].fOpacity - c_fFadeOutTime * Time.deltaTime * Mathf.Max(m_fTotalLength, 80) * 0.01f
                        );
                    // Only the head can be removed, so a faded point further along stays until
                    // every point before it is gone. Stepping i back after a removal makes the
                    // loop visit the point that slid into slot i.
                    if (Mathf.Approximately(m_lPoints[i].fOpacity, 0.0f))
                    {
                        if (dequeue(m_lPoints[i], i)) { --i; }
                    }
                }

                // Three or more points are needed to draw; with fewer, both meshes are emptied
                // below.
                if (m_lPoints.Count > 2)
                {
                    int iVertexCount = m_lPoints.Count;
                    int iVertexBufferCount = iVertexCount * 2;

                    if (m_bUpdateTriangles)
                    {
                        // Two vertices per point and two triangles per segment: 4 points give 8
                        // vertices and (4 - 1) * 6 = 18 indices.
                        m_arTriangles = new int[(iVertexCount - 1) * 6];
                        m_arVertices = new Vector3[iVertexBufferCount];
                        m_arUVs = new Vector2[iVertexBufferCount];
                        m_arUV2s = new Vector2[iVertexBufferCount];
                    }

                    m_arColors = new Color[iVertexBufferCount];

                    float fTotalMinUV = m_lPoints[0].uv;
                    float fTotalMaxUV = m_lPoints[m_lPoints.Count - 1].uv;
                    int i = 0;
                    for (Point j = m_lPoints[0]; i < iVertexCount && j != null; ++i, j = j.next)
                    {
                        Point pointPrev = (j.prev == null) ? j : j.prev;
                        Point pointNext = (j.next == null) ? j : j.next;
                        int iIndex = i * 2;
                        int iIndexPair = iIndex + 1;


                        m_arColors[iIndex] = m_arColors[iIndexPair] = new Color(j.fOpacity, j.fOpacity, j.fOpacity, j.fOpacity);

                        if (m_bUpdateTriangles)
                        {
                            int iIndexPrev = iIndex - 1;
                            int iTriangle = i - 1;
                            int iTriangleStart = iTriangle * 6;

                            // Segment i joins pair i - 1 (2i - 2, 2i - 1) to pair i (2i, 2i + 1);
                            // i = 1 gives triangles (2, 1, 0) and (1, 2, 3).
                            if (i > 0)
                            {
                                m_arTriangles[iTriangleStart + 0] = iIndex;
                                m_arTriangles[iTriangleStart + 1] = iIndexPrev;
                                m_arTriangles[iTriangleStart + 2] = iIndex - 2;
                                m_arTriangles[iTriangleStart + 3] = iIndexPrev;
                                m_arTriangles[iTriangleStart + 4] = iIndex;
                                m_arTriangles[iTriangleStart + 5] = iIndexPair;
                            }

                            // Vertices are latched once the point has three successors; until then
                            // they are recomputed on each rebuild from the one-step tangent.
                            if (!j.pairVertices.first)
                            {
                                Vector3 v3Direction = Vector3.zero;
                                Vector3 v3Normal = Vector3.zero;
                                if (j.next != null && j.next.next != null && j.next.next.next != null)
                                {
                                    j.pairVertices.first = true;
                                    // With three points on each side, the position becomes the
                                    // mean of the points two and three steps away on both sides,
                                    // and the tangent becomes the mean of the two matching chords.
                                    // This overwrites v3Position, and later points in the same
                                    // walk read the smoothed value as their predecessor.
                                    if (j.prev != null && j.prev.prev != null && j.prev.prev.prev != null)
                                    {
                                        j.v3Position = (pointNext.next.next.v3Position + pointNext.next.v3Position + pointPrev.prev.v3Position + pointPrev.prev.prev.v3Position) * 0.25f;
                                        v3Direction = 
                                            ((pointNext.next.v3Position - pointPrev.prev.v3Position).normalized
                                            + (pointNext.next.next.v3Position - pointPrev.prev.prev.v3Position).normalized)
                                            * 0.5f;
                                        // The averaged unit chords are not renormalized, so the
                                        // ribbon narrows at a bend: chords 90 degrees apart
                                        // average to a length of about 0.71, giving a half-width
                                        // of about 3.5 at the default radius.
                                        v3Normal = Quaternion.AngleAxis(90, Vector3.up) * v3Direction;
                                    }
                                    else if (j.prev != null && j.prev.prev != null)
                                    {
                                        // With only two points behind, the mean uses the points
                                        // one and two steps away on each side.
                                        j.v3Position = (pointNext.next.v3Position + pointNext.v3Position + pointPrev.v3Position + pointPrev.prev.v3Position) * 0.25f;
                                        v3Direction =
                                            ((pointNext.v3Position - pointPrev.v3Position).normalized
                                            + (pointNext.next.v3Position - pointPrev.prev.v3Position).normalized)
                                            * 0.5f;
                                        v3Normal = Quaternion.AngleAxis(90, Vector3.up) * v3Direction;
                                    }
                                    else
                                    {
                                        // Near the head the position is kept and only the one-step
                                        // tangent is used, but the vertices are still latched.
                                        v3Direction = (pointNext.v3Position - pointPrev.v3Position).normalized;
                                        v3Normal = Quaternion.AngleAxis(90, Vector3.up) * v3Direction;
                                    }
                                }
                                else
                                {
                                    // With fewer than three successors the one-step tangent is
                                    // used, and pointPrev or pointNext fall back to the point
                                    // itself at the ends; nothing is latched.
                                    v3Direction = (pointNext.v3Position - pointPrev.v3Position).normalized;
                                    v3Normal = Quaternion.AngleAxis(90, Vector3.up) * v3Direction;
                                }

                                j.pairVertices.second.first = j.v3Position - v3Normal * m_fRadius;
                                j.pairVertices.second.second = j.v3Position + v3Normal * m_fRadius;
                            }

                            m_arVertices[iIndex] = j.pairVertices.second.first;
                            m_arVertices[iIndexPair] = j.pairVertices.second.second;
                            m_arUVs[iIndex] = new Vector2(0, j.uv);
                            m_arUVs[iIndexPair] = new Vector2(1, j.uv);
                            // uv2 spans from 0 at the head to 1 at the last point.
                            m_arUV2s[iIndex] = new Vector2(0, (j.uv - fTotalMinUV) / (fTotalMaxUV - fTotalMinUV));
                            m_arUV2s[iIndexPair] = new Vector2(1, (j.uv - fTotalMinUV) / (fTotalMaxUV - fTotalMinUV));
                        }
                    }

                    if (m_bUpdateTriangles)
                    {
                        m_pairMesh.first.Clear();
                        m_pairMesh.first.vertices = m_arVertices;
                        m_pairMesh.first.uv = m_arUVs;
                        m_pairMesh.first.uv2 = m_arUV2s;
                        m_pairMesh.first.triangles = m_arTriangles;

                        m_pairMesh.second.Clear();
                        m_pairMesh.second.vertices = m_arVertices;
                        m_pairMesh.second.uv = m_arUVs;
                        m_pairMesh.second.uv2 = m_arUV2s;
                        m_pairMesh.second.triangles = m_arTriangles;

                        m_bUpdateTriangles = false;
                    }

                    // Only first gets new colors; after the swap it is the mesh the filter shows,
                    // and the other mesh is recolored next frame.
                    m_pairMesh.first.colors = m_arColors;
                    Mesh meshTemp = m_pairMesh.first;
                    m_pairMesh.first = m_pairMesh.second;
                    m_pairMesh.second = meshTemp;
                    m_meshFilter.sharedMesh = m_pairMesh.second;
                }
                else
                {
                    m_pairMesh.first.Clear();
                    m_pairMesh.first.vertices = null;
                    m_pairMesh.first.triangles = null;
                    m_pairMesh.first.uv1 = null;
                    m_pairMesh.first.uv2 = null;
                    m_pairMesh.first.colors = null;

                    m_pairMesh.second.Clear();
                    m_pairMesh.second.vertices = null;
                    m_pairMesh.second.triangles = null;
                    m_pairMesh.second.uv1 = null;
                    m_pairMesh.second.uv2 = null;
                    m_pairMesh.second.colors = null;
                }

                break;
            case State.Destroy:
                // Volume falls linearly from 1: with a 1-second fade it is 0.75 after 0.25 s. Once
                // the timer drops below 0, the meshes are emptied and the object is destroyed.
                if (m_fCurrentAudioFadeOutTime >= 0.0f)
                {
                    m_miAudioSource.audioSource.volume = m_fCurrentAudioFadeOutTime / m_fAudioFadeOutTime;
                    m_fCurrentAudioFadeOutTime -= Time.deltaTime;
                }
                else
                {
                    m_pairMesh.first.Clear();
                    m_pairMesh.first.vertices = null;
                    m_pairMesh.first.triangles = null;
                    m_pairMesh.first.uv1 = null;
                    m_pairMesh.first.uv2 = null;
                    m_pairMesh.first.colors = null;

                    m_pairMesh.second.Clear();
                    m_pairMesh.second.vertices = null;
                    m_pairMesh.second.triangles = null;
                    m_pairMesh.second.uv1 = null;
                    m_pairMesh.second.uv2 = null;
                    m_pairMesh.second.colors = null;

                    Destroy(this.gameObject);
                }
                break;
        }
    }

    public void overrideMaterial(Material _material)
    {
        m_meshRenderer.sharedMaterial = _material;
    }
    /// <summary>
    /// Writes to the shared material, so every renderer using that material sees the change.
    /// </summary>
    public void writeMaterialSettings(Vector4 _settings)
    {
        m_meshRenderer.sharedMaterial.SetVector("_Settings", _settings);
    }

    /// <summary>
    /// Chain node whose prev and next are plain links kept by enqueue and dequeue.
    /// pairVertices.first marks that the side vertices in pairVertices.second are final and are
    /// reused on later rebuilds.
    /// </summary>
    [System.Serializable]
    public class Point
    {
        public Vector3 v3Position;
        public float fOpacity;
        public float uv;
        public Point prev;
        public Point next;

        public Pair<
            /*declaer vertex*/bool,
            Pair<Vector3, Vector3>
            > pairVertices = new Pair<bool, Pair<Vector3, Vector3>>(
                false,
                new Pair<Vector3, Vector3>(Vector3.zero, Vector3.zero)
                );

        public Point(Vector3 _v3Position, Point _prev, Point _next)
        {
            v3Position = _v3Position;
            fOpacity = 1;
            prev = _prev;
            next = _next;
        }

        public Point()
        {
            v3Position = Vector3.zero;
            fOpacity = 1;
        }
    }
}
