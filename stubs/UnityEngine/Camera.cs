// Stand-in for UnityEngine.Camera (Unity 4): projection between world, viewport and screen computed from the transform.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		private Rect m_rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (Object obj in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)obj;
					if (cam.enabled && cam.gameObject.activeInHierarchy && cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		public Rect rect
		{
			get { return m_rect; }
			set
			{
				float fX = Mathf.Clamp01(value.x), fY = Mathf.Clamp01(value.y);
				m_rect = new Rect(fX, fY, Mathf.Clamp(value.width, 0f, 1f - fX), Mathf.Clamp(value.height, 0f, 1f - fY));
			}
		}

		public Rect pixelRect { get { return new Rect(m_rect.x * Screen.width, m_rect.y * Screen.height, m_rect.width * Screen.width, m_rect.height * Screen.height); } }
		public float pixelWidth { get { return m_rect.width * Screen.width; } }
		public float pixelHeight { get { return m_rect.height * Screen.height; } }
		/// <summary>
		/// Read-only here, always pixel width over pixel height (1 when the height is zero);
		/// Unity's camera also lets a script set the aspect.
		/// </summary>
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		// camera space looks along -z (OpenGL convention, as Unity)
		public Matrix4x4 cameraToWorldMatrix
		{
			get
			{
				Vector3 v3Right = transform.rotation * Vector3.right, v3Up = transform.rotation * Vector3.up, v3Back = transform.rotation * -Vector3.forward, v3Pos = transform.position;
				Matrix4x4 m = Matrix4x4.identity;
				m.m00 = v3Right.x; m.m10 = v3Right.y; m.m20 = v3Right.z;
				m.m01 = v3Up.x; m.m11 = v3Up.y; m.m21 = v3Up.z;
				m.m02 = v3Back.x; m.m12 = v3Back.y; m.m22 = v3Back.z;
				m.m03 = v3Pos.x; m.m13 = v3Pos.y; m.m23 = v3Pos.z;
				return m;
			}
		}

		private float halfHeightAt(float fDist)
		{
			return orthographic ? orthographicSize : fDist * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v3Local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float fHalfH = halfHeightAt(v3Local.z);
			if (Math.Abs(fHalfH) < 1e-12f)
				fHalfH = 1e-12f;
			return new Vector3(0.5f + v3Local.x / (2f * fHalfH * aspect), 0.5f + v3Local.y / (2f * fHalfH), v3Local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float fHalfH = halfHeightAt(position.z);
			Vector3 v3Local = new Vector3((position.x - 0.5f) * 2f * fHalfH * aspect, (position.y - 0.5f) * 2f * fHalfH, position.z);
			return transform.position + transform.rotation * v3Local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width > 0f ? (position.x - r.x) / r.width : 0f, r.height > 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v3Near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 v3Dir = orthographic ? transform.rotation * Vector3.forward : v3Near - transform.position;
			return new Ray(v3Near, v3Dir);
		}
	}
}
