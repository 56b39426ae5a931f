// Stands in for UnityEngine.GameObject: components, activation, hierarchy search, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_listComps = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bKeep;
		internal bool m_bPrefab;
		readonly Transform m_trans;

		public GameObject(string name)
		{
			m_strName = name;
			m_trans = new Transform();
			m_trans.m_go = this;
			m_listComps.Add(m_trans);
			Engine.s_listObjects.Add(this);
		}

		public Transform transform { get { return m_trans; } }
		/// <summary>
		/// Any int is kept here, unlike Unity, which logs an error for a layer outside 0 to 31;
		/// Physics builds its layer-mask test from 1 &lt;&lt; layer.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the assigned tag is not
		/// defined in the tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }

		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_trans; t != null; t = t.m_transParent)
					if (!t.m_go.m_bActiveSelf)
						return false;
				return true;
			}
		}

		// active, not destroyed and not part of a prefab: gets the message calls
		internal bool IsLive
		{
			get
			{
				for (Transform t = m_trans; t != null; t = t.m_transParent)
					if (!t.m_go.m_bActiveSelf || t.m_go.m_bPrefab)
						return false;
				return !m_bDestroyed;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
				return;
			m_bActiveSelf = value;
			Engine.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetActiveRaw(m_trans, state);
			Engine.Refresh(this);
		}

		static void SetActiveRaw(Transform t, bool state)
		{
			t.m_go.m_bActiveSelf = state;
			foreach (Transform c in t.m_listChildren)
				SetActiveRaw(c, state);
		}

		public static GameObject Find(string name)
		{
			string[] arrParts = name.Split('/');
			foreach (GameObject go in Engine.s_listObjects)
			{
				if (!go.IsLive)
					continue;
				Transform t = go.m_trans;
				int i = arrParts.Length - 1;
				while (i >= 0 && t != null && t.m_go.m_strName == arrParts[i])
				{
					t = t.m_transParent;
					i--;
				}
				if (i < 0 || (i == 0 && arrParts[0] == "" && t == null))
					return go;
			}
			return null;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_listComps.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (FieldInfo f in a.GetType().GetFields())
				{
					Type tReq = f.GetValue(a) as Type;
					if (tReq != null && !tReq.IsAbstract && GetComponent(tReq) == null)
						AddComponent(tReq);
				}
			Component c = AddRaw(type);
			if (c is MonoBehaviour)
				Engine.Refresh((MonoBehaviour)c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_listComps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>()
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), false, true, list);
			return list.Count > 0 ? (T)(object)list[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), includeInactive, true, list);
			return list.ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Collect(type, includeInactive, true, list);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), true, false, list);
			return list.ConvertAll(c => (T)(object)c).ToArray();
		}

		internal void Collect(Type type, bool bInactive, bool bChildren, List<Component> list)
		{
			if (bInactive || activeInHierarchy)
				foreach (Component c in m_listComps)
					if (type.IsInstanceOfType(c))
						list.Add(c);
			if (bChildren)
				foreach (Transform t in m_trans.m_listChildren)
					t.m_go.Collect(type, bInactive, true, list);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!IsLive)
				return;
			bool bReceived = false;
			foreach (Component c in m_listComps.ToArray())
				if (c is MonoBehaviour && !c.m_bDestroyed)
					bReceived |= Engine.Message((MonoBehaviour)c, methodName, value);
			if (!bReceived && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
