// Stands in for UnityEngine.Object: names, hide flags, Unity's fake null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		internal string m_strName = "";

		public HideFlags hideFlags { get; set; }

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.m_strName : m_strName; }
			set { Component c = this as Component; if (c != null) c.gameObject.m_strName = value; else m_strName = value; }
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == other as Object;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_bDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bA = IsNull(a), bB = IsNull(b);
			return bA || bB ? bA && bB : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !Engine.s_listDestroy.Contains(obj))
				Engine.s_listDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.Root().gameObject.m_bKeep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.s_listObjects)
			{
				if (!go.IsLive)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.m_listComps)
					if (type.IsInstanceOfType(c))
						list.Add(c);
			}
			Array arr = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				arr.SetValue(list[i], i);
			return (Object[])arr;
		}

		// Instantiate: copies the hierarchy, then every component's serialized fields, remapping references into the copy.
		static Object Clone(Object original, bool bPlace, Vector3 v3Pos, Quaternion quatRot)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			Dictionary<object, object> dictMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject goNew = CloneHierarchy(go ?? comp.gameObject, null, dictMap);
			goNew.m_strName += "(Clone)";
			foreach (KeyValuePair<object, object> kv in dictMap)
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields(kv.Key, kv.Value, kv.Key.GetType(), dictMap, 0);
			if (bPlace)
			{
				goNew.transform.position = v3Pos;
				goNew.transform.rotation = quatRot;
			}
			Engine.Refresh(goNew);
			return go != null ? goNew : (Object)dictMap[comp];
		}

		static GameObject CloneHierarchy(GameObject src, Transform transParent, Dictionary<object, object> dictMap)
		{
			GameObject go = new GameObject(src.m_strName);
			go.m_bActiveSelf = src.m_bActiveSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.isStatic = src.isStatic;
			go.hideFlags = src.hideFlags;
			Transform ts = src.transform, tn = go.transform;
			dictMap[src] = go;
			dictMap[ts] = tn;
			tn.m_v3Pos = ts.m_v3Pos;
			tn.m_quatRot = ts.m_quatRot;
			tn.m_v3Scale = ts.m_v3Scale;
			if (transParent != null)
			{
				tn.m_transParent = transParent;
				transParent.m_listChildren.Add(tn);
			}
			foreach (Component c in src.m_listComps)
			{
				if (c is Transform)
					continue;
				Component cn = go.AddRaw(c.GetType());
				cn.hideFlags = c.hideFlags;
				if (c is Behaviour)
					((Behaviour)cn).m_bEnabled = ((Behaviour)c).m_bEnabled;
				dictMap[c] = cn;
			}
			foreach (Transform t in ts.m_listChildren)
				CloneHierarchy(t.gameObject, tn, dictMap);
			return go;
		}

		// Engine types (namespace UnityEngine) keep all their state; game scripts copy what Unity serializes.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> dictMap, int iDepth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool bAll = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (bAll || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType)))
						f.SetValue(dst, CopyValue(f.GetValue(src), dictMap, iDepth));
			}
		}

		static bool IsSerializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t))
				return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine")
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<object, object> dictMap, int iDepth)
		{
			// A null field stays null in the copy here, whereas Unity's serializer, which
			// Instantiate goes through, gives a null array, List or serializable class field an
			// empty or newly built value in the clone.
			if (v == null)
				return null;
			object r;
			if (v is Object)
				return dictMap.TryGetValue(v, out r) ? r : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || iDepth > 8 || !IsSerializable(t))
				return v;
			Array arr = v as Array;
			if (arr != null)
			{
				Array arrNew = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					arrNew.SetValue(CopyValue(arr.GetValue(i), dictMap, iDepth + 1), i);
				return arrNew;
			}
			if (v is IList)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v)
					list.Add(CopyValue(o, dictMap, iDepth + 1));
				return list;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine")
				return v;
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			CopyFields(v, copy, t, dictMap, iDepth + 1);
			return copy;
		}
	}
}
