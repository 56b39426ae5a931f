// Stands in for Unity's player loop: the host API that steps frames, sends the message calls, runs coroutines and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> SceneLoader;
		public static readonly List<string> LoadedScenes = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static float FrameDeltaTime = 0.02f;

		internal static readonly List<GameObject> s_listObjects = new List<GameObject>();
		internal static readonly List<Object> s_listDestroy = new List<Object>();
		static readonly List<Coroutine> s_listCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, bool>> s_listLoads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_dictMethods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static string s_strDataPath;
		static double s_dFixedTime;
		static int s_iPass;

		public static string DataPath
		{
			get { return s_strDataPath ?? (s_strDataPath = Env("BRABETIA_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "data")); }
			set { s_strDataPath = value; PlayerPrefs.Reload(); }
		}

		internal static string Env(string name)
		{
			string s = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(s) ? null : s;
		}

		public static void Reset()
		{
			foreach (GameObject go in s_listObjects.ToArray())
				DestroyNow(go, false);
			s_listObjects.Clear();
			s_listDestroy.Clear();
			s_listCoroutines.Clear();
			s_listLoads.Clear();
			LoadedScenes.Clear();
			Log.Clear();
			OpenedUrls.Clear();
			Exceptions.Clear();
			Application.loadedLevelName = "";
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			s_dFixedTime = 0;
			Input.Clear();
			Screen.SetResolution(1024, 768, true);
			Resources.Clear();
			PlayerPrefs.Reload();
		}

		// a prefab: kept out of the scene (no message calls, not found, survives loads) until Instantiate copies it
		public static GameObject Prefab(GameObject go)
		{
			go.m_bPrefab = true;
			Refresh(go);
			return go;
		}

		// what Resources.Load(path) returns before looking for files (a GameObject is made a prefab)
		public static void AddResource(string path, Object asset)
		{
			if (asset is GameObject)
				Prefab((GameObject)asset);
			Resources.s_dictAdded[path] = asset;
		}

		public static void SetMouse(Vector3 screenPos, bool held)
		{
			Input.SetMouse(screenPos, held);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			Input.SetKey(key, held);
		}

		public static void SetAxis(string name, float value)
		{
			Input.s_dictAxes[name] = value;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static bool RunUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (cond())
					return true;
				Frame();
			}
			return cond();
		}

		public static void Frame()
		{
			// Each frame advances by the fixed FrameDeltaTime (scaled by timeScale), and
			// realtimeSinceStartup by the unscaled amount, not by measured wall-clock time as in
			// Unity.
			float dt = FrameDeltaTime * Time.timeScale;
			Time.frameCount++;
			Time.realtimeSinceStartup += FrameDeltaTime;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;
			Input.BeginFrame();
			StartPass();
			s_dFixedTime += dt;
			// This runs as many fixed steps as the accumulated game time covers, with no cap,
			// while Unity limits the catch-up per frame by Time.maximumDeltaTime.
			while (s_dFixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				s_dFixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Pass("FixedUpdate");
				foreach (GameObject go in s_listObjects.ToArray())
					if (go.IsLive)
						foreach (Component c in go.m_listComps.ToArray())
							if (!c.m_bDestroyed)
								c.EngineFixedStep(Time.fixedDeltaTime);
				Resume(1);
			}
			Time.deltaTime = dt;
			StartPass();
			Pass("Update");
			Resume(0);
			Pass("LateUpdate");
			Pass("OnGUI");
			Resume(2);
			DestroyPending();
			while (s_listLoads.Count > 0)
			{
				KeyValuePair<string, bool> kv = s_listLoads[0];
				s_listLoads.RemoveAt(0);
				LoadNow(kv.Key, kv.Value);
			}
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_listObjects)
				if (go.IsLive)
					foreach (Component c in go.m_listComps)
						if (c is MonoBehaviour)
							list.Add((MonoBehaviour)c);
			return list;
		}

		static void StartPass()
		{
			for (int i = 0; i < 10; i++)
			{
				List<MonoBehaviour> list = Behaviours().FindAll(mb => mb.m_bOnEnabled && !mb.m_bStarted);
				if (list.Count == 0)
					return;
				foreach (MonoBehaviour mb in list)
					if (mb.m_bOnEnabled && !mb.m_bStarted && !mb.m_bDestroyed)
					{
						mb.m_bStarted = true;
						Message(mb, "Start", null);
					}
			}
		}

		static void Pass(string strMessage)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_bOnEnabled && mb.m_bStarted && !mb.m_bDestroyed)
					Message(mb, strMessage, null);
		}

		// messages: the most derived method of that name (public or not, at most one parameter); an IEnumerator result runs as coroutine
		internal static bool Message(MonoBehaviour mb, string name, object arg)
		{
			Type type = mb.GetType();
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo mi;
			if (!s_dictMethods.TryGetValue(key, out mi))
			{
				for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						{
							mi = m;
							break;
						}
				s_dictMethods[key] = mi;
			}
			if (mi == null)
				return false;
			try
			{
				IEnumerator e = mi.Invoke(mb, mi.GetParameters().Length == 1 ? new object[] { arg } : null) as IEnumerator;
				if (e != null)
					StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException);
			}
			catch (ArgumentException ex)
			{
				Report(ex);
			}
			return true;
		}

		static void Report(Exception ex)
		{
			Exceptions.Add(ex);
			Log.Add("Exception: " + ex);
		}

		// brings a behaviour's Awake / OnEnable / OnDisable up to date with its object's state (as Unity does on activation)
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.m_listComps.ToArray())
				if (c is MonoBehaviour)
					Refresh((MonoBehaviour)c);
			foreach (Transform t in go.transform.m_listChildren.ToArray())
				Refresh(t.gameObject);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_bDestroyed)
				return;
			if (!mb.m_bAwoken && mb.gameObject.IsLive)
			{
				mb.m_bAwoken = true;
				Message(mb, "Awake", null);
			}
			bool bLive = mb.gameObject.IsLive;
			if (bLive && mb.m_bEnabled && !mb.m_bOnEnabled)
			{
				mb.m_bOnEnabled = true;
				Message(mb, "OnEnable", null);
			}
			else if ((!bLive || !mb.m_bEnabled) && mb.m_bOnEnabled)
			{
				mb.m_bOnEnabled = false;
				Message(mb, "OnDisable", null);
			}
			if (!bLive && mb.m_bAwoken)
				StopCoroutines(mb);
		}

		static void DestroyPending()
		{
			while (s_listDestroy.Count > 0)
			{
				Object o = s_listDestroy[0];
				s_listDestroy.RemoveAt(0);
				DestroyNow(o, true);
			}
		}

		static void DestroyNow(Object o, bool bMessages)
		{
			if (o.m_bDestroyed)
				return;
			List<Component> list = new List<Component>();
			GameObject go = o as GameObject;
			if (go != null)
				go.Collect(typeof(Component), true, true, list);
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			else if (o is Component)
				list.Add((Component)o);
			else
				o.m_bDestroyed = true;
			if (bMessages)
			{
				foreach (Component c in list)
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_bOnEnabled)
					{
						((MonoBehaviour)c).m_bOnEnabled = false;
						Message((MonoBehaviour)c, "OnDisable", null);
					}
				foreach (Component c in list)
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_bAwoken && !c.m_bDestroyed)
						Message((MonoBehaviour)c, "OnDestroy", null);
			}
			foreach (Component c in list)
			{
				c.m_bDestroyed = true;
				if (c is MonoBehaviour)
					StopCoroutines((MonoBehaviour)c);
				if (c is Transform)
				{
					c.gameObject.m_bDestroyed = true;
					s_listObjects.RemoveAll(g => (object)g == c.gameObject);
				}
				else if (go == null)
					c.gameObject.m_listComps.RemoveAll(x => (object)x == c);
			}
			if ((object)go != null && go.transform.m_transParent != null)
			{
				go.transform.m_transParent.m_listChildren.RemoveAll(t => (object)t == go.transform);
				go.transform.m_transParent = null;
			}
		}

		internal static void QueueLoad(string name, bool bAdditive)
		{
			s_listLoads.Add(new KeyValuePair<string, bool>(name, bAdditive));
		}

		static void LoadNow(string name, bool bAdditive)
		{
			if (!bAdditive)
			{
				foreach (GameObject go in s_listObjects.ToArray())
					if (go.transform.m_transParent == null && !go.m_bKeep && !go.m_bPrefab)
						DestroyNow(go, true);
				DestroyPending();
				Application.loadedLevelName = name;
				Time.timeSinceLevelLoad = 0f;
			}
			LoadedScenes.Add(name);
			if (SceneLoader != null)
				SceneLoader(name);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_mb = mb;
			co.m_enumerator = routine;
			s_listCoroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			for (int i = s_listCoroutines.Count - 1; i >= 0; i--)
				if ((object)s_listCoroutines[i].m_mb == mb)
				{
					s_listCoroutines[i].m_bDone = true;
					s_listCoroutines.RemoveAt(i);
				}
		}

		static void Step(Coroutine co)
		{
			bool bMore = false;
			try
			{
				bMore = co.m_enumerator.MoveNext();
			}
			catch (Exception ex)
			{
				Report(ex);
			}
			if (co.m_bDone)
				return;
			if (!bMore)
			{
				co.m_bDone = true;
				s_listCoroutines.Remove(co);
				foreach (Coroutine p in s_listCoroutines.ToArray())
					if (p.m_objWait == co && !p.m_bDone)
						Step(p);
				return;
			}
			co.m_objWait = co.m_enumerator.Current;
			co.m_iFrame = Time.frameCount;
			co.m_iPass = s_iPass;
			if (co.m_objWait is WaitForSeconds)
				co.m_fUntil = Time.time + ((WaitForSeconds)co.m_objWait).m_fSeconds;
		}

		// iKind 0: after Update, 1: after a fixed step, 2: end of frame
		static void Resume(int iKind)
		{
			s_iPass++;
			foreach (Coroutine co in s_listCoroutines.ToArray())
			{
				if (co.m_bDone || co.m_iPass >= s_iPass)
					continue;
				object w = co.m_objWait;
				bool bGo;
				if (w is WaitForFixedUpdate)
					bGo = iKind == 1;
				else if (w is WaitForEndOfFrame)
					bGo = iKind == 2;
				else if (iKind != 0 || Time.frameCount <= co.m_iFrame)
					bGo = false;
				else if (w is WaitForSeconds)
					bGo = Time.time + 1e-5f >= co.m_fUntil;
				else
					bGo = !(w is Coroutine) || ((Coroutine)w).m_bDone;
				if (bGo)
					Step(co);
			}
		}
	}
}
