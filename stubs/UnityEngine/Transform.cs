// Stands in for UnityEngine.Transform: parent/child hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_v3Pos = Vector3.zero;
		internal Quaternion m_quatRot = Quaternion.identity;
		internal Vector3 m_v3Scale = Vector3.one;
		internal Transform m_transParent;
		internal readonly List<Transform> m_listChildren = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return m_v3Pos; } set { m_v3Pos = value; } }
		public Quaternion localRotation { get { return m_quatRot; } set { m_quatRot = value; } }
		public Vector3 localScale { get { return m_v3Scale; } set { m_v3Scale = value; } }
		/// <summary>
		/// This is read-only here, while Unity's localEulerAngles also has a setter.
		/// </summary>
		public Vector3 localEulerAngles { get { return m_quatRot.eulerAngles; } }

		public Vector3 position
		{
			get { return m_transParent == null ? m_v3Pos : m_transParent.TransformPoint(m_v3Pos); }
			set { m_v3Pos = m_transParent == null ? value : m_transParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_transParent == null ? m_quatRot : m_transParent.rotation * m_quatRot; }
			set
			{
				// as Unity, a rotation set from a quaternion of another length (e.g. only its y and w) is normalised
				float fLen = Mathf.Sqrt(Quaternion.Dot(value, value));
				if (fLen > 1E-6f)
					value = new Quaternion(value.x / fLen, value.y / fLen, value.z / fLen, value.w / fLen);
				m_quatRot = m_transParent == null ? value : Quaternion.Inverse(m_transParent.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_transParent == null ? m_v3Scale : Vector3.Scale(m_transParent.lossyScale, m_v3Scale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_v3Pos, m_quatRot, m_v3Scale);
				return m_transParent == null ? m : m_transParent.localToWorldMatrix * m;
			}
		}

		// keeps the world position, rotation and scale, as Unity does
		public Transform parent
		{
			get { return m_transParent; }
			// There is no SetParent(parent, worldPositionStays) in this stub, so keeping the world
			// pose is the only choice. Unity can also keep the local values.
			set
			{
				if (value == null)
					value = null;	// a destroyed parent counts as none
				for (Transform t = value; t != null; t = t.m_transParent)
					if ((object)t == this)
						return;
				if ((object)value == m_transParent)
					return;
				Vector3 v3Pos = position, v3Scale = lossyScale;
				Quaternion quatRot = rotation;
				if (m_transParent != null)
					m_transParent.m_listChildren.Remove(this);
				m_transParent = value;
				if (value != null)
					value.m_listChildren.Add(this);
				position = v3Pos;
				rotation = quatRot;
				m_v3Scale = value == null ? v3Scale : Div(v3Scale, value.lossyScale);
				Engine.Refresh(m_go);
			}
		}

		public int childCount { get { return m_listChildren.Count; } }

		/// <summary>
		/// An index out of range raises the List exception here, not the UnityException that Unity
		/// throws for a missing child.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_listChildren[index];
		}

		internal Transform Root()
		{
			Transform t = this;
			while (t.m_transParent != null)
				t = t.m_transParent;
			return t;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = m_v3Pos + m_quatRot * Vector3.Scale(m_v3Scale, position);
			return m_transParent == null ? v : m_transParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (m_transParent != null)
				position = m_transParent.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(m_quatRot) * (position - m_v3Pos), m_v3Scale);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				m_quatRot = m_quatRot * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
				m_quatRot = m_quatRot * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 v3Dir = worldPosition - position;
			if (v3Dir.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(v3Dir, Vector3.up);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
