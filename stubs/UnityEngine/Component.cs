// Stands in for UnityEngine.Component and UnityEngine.Behaviour: the owner object, component lookups, shortcuts, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		/// <summary>
		/// Nothing here checks for destruction, so a destroyed component still returns its owner
		/// and transform; Unity throws a MissingReferenceException instead.
		/// </summary>
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }

		public T GetComponent<T>()
		{
			return m_go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_go.GetComponentInChildren<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_go.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_go.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return m_go.GetComponentsInChildren(type, includeInactive);
		}

		public Renderer renderer { get { return m_go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return m_go.GetComponent<Rigidbody>(); } }
		public Camera camera { get { return m_go.GetComponent<Camera>(); } }
		public AudioSource audio { get { return m_go.GetComponent<AudioSource>(); } }

		// physics hook: called every fixed step for components on active objects
		internal virtual void EngineFixedStep(float dt)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if (this is MonoBehaviour)
					Engine.Refresh((MonoBehaviour)this);
			}
		}
	}
}
