// Stand-in for the UnityEngine rendering types (Renderer, Material, Shader, Mesh, MeshFilter, TextMesh, Font): state, bounds and visibility, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_bEnabled = true;
		private Material[] m_arrMaterials = new Material[0];

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

		public Material sharedMaterial
		{
			get { return m_arrMaterials.Length > 0 ? m_arrMaterials[0] : null; }
			set
			{
				Material[] arr = m_arrMaterials.Length > 0 ? (Material[])m_arrMaterials.Clone() : new Material[1];
				arr[0] = value;
				m_arrMaterials = arr;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_arrMaterials.Clone(); }
			set { m_arrMaterials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// as Unity: the first access gives this renderer its own copies of the shared materials
		public Material[] materials
		{
			get
			{
				Material[] arr = (Material[])m_arrMaterials.Clone();
				for (int i = 0; i < arr.Length; i++)
				{
					if (arr[i] != null && arr[i].m_owner != this)
					{
						arr[i] = new Material(arr[i]);
						arr[i].m_owner = this;
					}
				}
				m_arrMaterials = arr;
				return (Material[])arr.Clone();
			}
		}

		public Material material
		{
			get
			{
				if (m_arrMaterials.Length == 0 || m_arrMaterials[0] == null)
					return null;
				if (m_arrMaterials[0].m_owner != this)
				{
					Material mat = new Material(m_arrMaterials[0]);
					mat.m_owner = this;
					sharedMaterial = mat;
				}
				return m_arrMaterials[0];
			}
			set { sharedMaterial = value; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				Bounds bLocal = mesh != null && mesh.vertices.Length > 0 ? mesh.localBounds() : new Bounds(Vector3.zero, Vector3.one);
				return bLocal.transformedBy(transform);
			}
		}

		// inside the main camera's view: some part of the bounds in front of it and within its viewport
		public bool isVisible
		{
			// Only Camera.main is checked, geometrically at the time of the call, unlike Unity,
			// where isVisible is true while any camera, the scene view included, renders this
			// renderer.
			get
			{
				Camera cam = Camera.main;
				if (!m_bEnabled || cam == null || !gameObject.activeInHierarchy)
					return false;
				Bounds b = bounds;
				bool bAny = false;
				Vector2 v2Min = Vector2.zero, v2Max = Vector2.zero;
				for (int i = 0; i < 9; i++)
				{
					Vector3 v3Corner = i == 8 ? b.center : b.corner(i);
					Vector3 v3View = cam.WorldToViewportPoint(v3Corner);
					if (v3View.z < cam.nearClipPlane)
						continue;
					v2Min = bAny ? new Vector2(Mathf.Min(v2Min.x, v3View.x), Mathf.Min(v2Min.y, v3View.y)) : (Vector2)v3View;
					v2Max = bAny ? new Vector2(Mathf.Max(v2Max.x, v3View.x), Mathf.Max(v2Max.y, v3View.y)) : (Vector2)v3View;
					bAny = true;
				}
				return bAny && v2Max.x >= 0f && v2Min.x <= 1f && v2Max.y >= 0f && v2Min.y <= 1f;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class Shader : Object
	{
		internal static Dictionary<string, Texture> s_dictGlobalTextures = new Dictionary<string, Texture>();

		/// <summary>
		/// The texture is only stored in s_dictGlobalTextures and nothing here reads it back for
		/// drawing, unlike Unity, where every shader with that property then samples it.
		/// </summary>
		public static void SetGlobalTexture(string propertyName, Texture tex)
		{
			s_dictGlobalTextures[propertyName] = tex;
		}
	}

	public class Material : Object
	{
		internal Renderer m_owner;
		public Shader shader;
		private Dictionary<string, Color> m_dictColors = new Dictionary<string, Color>();
		private Dictionary<string, float> m_dictFloats = new Dictionary<string, float>();
		private Dictionary<string, Vector4> m_dictVectors = new Dictionary<string, Vector4>();
		private Dictionary<string, Texture> m_dictTextures = new Dictionary<string, Texture>();
		private Dictionary<string, Vector2> m_dictOffsets = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			m_dictColors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_dictColors = new Dictionary<string, Color>(source.m_dictColors);
			m_dictFloats = new Dictionary<string, float>(source.m_dictFloats);
			m_dictVectors = new Dictionary<string, Vector4>(source.m_dictVectors);
			m_dictTextures = new Dictionary<string, Texture>(source.m_dictTextures);
			m_dictOffsets = new Dictionary<string, Vector2>(source.m_dictOffsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture
		{
			get { Texture tex; return m_dictTextures.TryGetValue("_MainTex", out tex) ? tex : null; }
			set { m_dictTextures["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v2; return m_dictOffsets.TryGetValue("_MainTex", out v2) ? v2 : Vector2.zero; }
			set { m_dictOffsets["_MainTex"] = value; }
		}

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_dictColors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}

		public void SetColor(string propertyName, Color color)
		{
			m_dictColors[propertyName] = color;
		}

		public float GetFloat(string propertyName)
		{
			float f;
			return m_dictFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetFloat(string propertyName, float value)
		{
			m_dictFloats[propertyName] = value;
		}

		public void SetVector(string propertyName, Vector4 vector)
		{
			m_dictVectors[propertyName] = vector;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		internal MeshFilter m_owner;
		private Vector3[] m_arrVertices = new Vector3[0];
		private Vector2[] m_arrUV = new Vector2[0];
		private Vector2[] m_arrUV2 = new Vector2[0];
		private Color[] m_arrColors = new Color[0];
		private int[] m_arrTriangles = new int[0];

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			name = source.name;
			m_arrVertices = source.m_arrVertices;
			m_arrUV = source.m_arrUV;
			m_arrUV2 = source.m_arrUV2;
			m_arrColors = source.m_arrColors;
			m_arrTriangles = source.m_arrTriangles;
		}

		// the arrays are copied in and out, as Unity does
		public Vector3[] vertices { get { return (Vector3[])m_arrVertices.Clone(); } set { m_arrVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_arrUV.Clone(); } set { m_arrUV = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv2 { get { return (Vector2[])m_arrUV2.Clone(); } set { m_arrUV2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Color[] colors { get { return (Color[])m_arrColors.Clone(); } set { m_arrColors = value != null ? (Color[])value.Clone() : new Color[0]; } }

		public int[] triangles
		{
			get { return (int[])m_arrTriangles.Clone(); }
			set
			{
				int[] arr = value != null ? (int[])value.Clone() : new int[0];
				foreach (int i in arr)
				{
					if (i < 0 || i >= m_arrVertices.Length)
					{
						Debug.LogError("Mesh.triangles: some indices are referencing out of bounds vertices.");
						return;
					}
				}
				m_arrTriangles = arr;
			}
		}

		internal Bounds localBounds()
		{
			Bounds b = new Bounds(m_arrVertices.Length > 0 ? m_arrVertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v3 in m_arrVertices)
				b.Encapsulate(v3);
			return b;
		}

		public void Clear()
		{
			m_arrVertices = new Vector3[0];
			m_arrUV = new Vector2[0];
			m_arrUV2 = new Vector2[0];
			m_arrColors = new Color[0];
			m_arrTriangles = new int[0];
		}

		public void MarkDynamic()
		{
		}

		// joins the meshes into this one: vertices moved by each instance's matrix, triangle indices shifted
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			// mergeSubMeshes is ignored and the result always has a single triangle list, unlike
			// Unity, which keeps one submesh per instance when it is false.
			List<Vector3> listVertices = new List<Vector3>();
			List<Vector2> listUV = new List<Vector2>(), listUV2 = new List<Vector2>();
			List<Color> listColors = new List<Color>();
			List<int> listTriangles = new List<int>();
			bool bUV = false, bUV2 = false, bColors = false;
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null)
					continue;
				int iOffset = listVertices.Count;
				Mesh m = ci.mesh;
				bUV |= m.m_arrUV.Length > 0;
				bUV2 |= m.m_arrUV2.Length > 0;
				bColors |= m.m_arrColors.Length > 0;
				foreach (Vector3 v3 in m.m_arrVertices)
					listVertices.Add(ci.transform.MultiplyPoint3x4(v3));
				for (int i = 0; i < m.m_arrVertices.Length; i++)
				{
					listUV.Add(i < m.m_arrUV.Length ? m.m_arrUV[i] : Vector2.zero);
					listUV2.Add(i < m.m_arrUV2.Length ? m.m_arrUV2[i] : Vector2.zero);
					listColors.Add(i < m.m_arrColors.Length ? m.m_arrColors[i] : Color.white);
				}
				foreach (int i in m.m_arrTriangles)
					listTriangles.Add(i + iOffset);
			}
			m_arrVertices = listVertices.ToArray();
			m_arrUV = bUV ? listUV.ToArray() : new Vector2[0];
			m_arrUV2 = bUV2 ? listUV2.ToArray() : new Vector2[0];
			m_arrColors = bColors ? listColors.ToArray() : new Color[0];
			m_arrTriangles = listTriangles.ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// as Unity: the first access gives this filter its own copy of the shared mesh
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh();
				else if (sharedMesh.m_owner == this)
					return sharedMesh;
				else
					sharedMesh = new Mesh(sharedMesh);
				sharedMesh.m_owner = this;
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Font : Object
	{
	}
}
