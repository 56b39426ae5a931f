// Stands in for UnityEngine.Input and Touch: mouse, touches, keys and axes fed by the host through Engine.Set*; Down/Up are edges between frames, a touch's delta is its move.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Dictionary<string, float> s_dictAxes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_setKeysPressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();
		static Vector3 s_v3Mouse;
		static bool s_bMouse, s_bMousePressed, s_bMouseReleased, s_bMouseDown, s_bMouseUp;
		static Touch[] s_arrTouches = new Touch[0];

		internal static void Clear()
		{
			s_dictAxes.Clear();
			s_setKeys.Clear();
			s_setKeysPressed.Clear();
			s_setKeysDown.Clear();
			s_v3Mouse = Vector3.zero;
			s_bMouse = s_bMousePressed = s_bMouseReleased = s_bMouseDown = s_bMouseUp = false;
			s_arrTouches = new Touch[0];
		}

		internal static void SetMouse(Vector3 v3Pos, bool bHeld)
		{
			s_v3Mouse = v3Pos;
			if (bHeld && !s_bMouse)
				s_bMousePressed = true;
			if (!bHeld && s_bMouse)
				s_bMouseReleased = true;
			s_bMouse = bHeld;
		}

		internal static void SetKey(KeyCode key, bool bHeld)
		{
			if (bHeld && s_setKeys.Add(key))
				s_setKeysPressed.Add(key);
			if (!bHeld)
				s_setKeys.Remove(key);
		}

		// a touch that moves gets its delta from the same finger's last position
		internal static void SetTouches(Touch[] arrTouches)
		{
			Touch[] arrLast = s_arrTouches;
			s_arrTouches = (Touch[])arrTouches.Clone();
			for (int i = 0; i < s_arrTouches.Length; i++)
				foreach (Touch t in arrLast)
					if (t.fingerId == s_arrTouches[i].fingerId && s_arrTouches[i].phase != TouchPhase.Began)
						s_arrTouches[i].deltaPosition = s_arrTouches[i].position - t.position;
		}

		internal static void BeginFrame()
		{
			s_bMouseDown = s_bMousePressed;
			s_bMouseUp = s_bMouseReleased;
			s_bMousePressed = s_bMouseReleased = false;
			s_setKeysDown.Clear();
			s_setKeysDown.UnionWith(s_setKeysPressed);
			s_setKeysPressed.Clear();
		}

		// a touch the host doesn't update stays put: began/moved become stationary, ended/canceled are gone
		internal static void EndFrame()
		{
			s_bMouseDown = s_bMouseUp = false;
			s_setKeysDown.Clear();
			List<Touch> list = new List<Touch>();
			foreach (Touch t in s_arrTouches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
					list.Add(new Touch(t.fingerId, t.position, TouchPhase.Stationary));
			s_arrTouches = list.ToArray();
		}

		public static Vector3 mousePosition { get { return s_v3Mouse; } }

		/// <summary>
		/// Only button 0 is tracked, so this method, GetMouseButtonDown and GetMouseButtonUp all
		/// give false for buttons 1 and 2 in this stub, unlike Unity, which reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_bMouse;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_bMouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_bMouseUp;
		}

		public static Touch[] touches { get { return (Touch[])s_arrTouches.Clone(); } }
		public static int touchCount { get { return s_arrTouches.Length; } }

		public static Touch GetTouch(int index)
		{
			return s_arrTouches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_setKeysDown.Contains(key);
		}

		/// <summary>
		/// An axis the host never set reads 0 here, unlike Unity, which throws for an axis not set
		/// up in the input manager; values also come back as the host set them, with no smoothing.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float f;
			return s_dictAxes.TryGetValue(axisName, out f) ? f : 0f;
		}
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			deltaPosition = Vector2.zero;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
		public Vector2 deltaPosition { get; internal set; }
	}
}
