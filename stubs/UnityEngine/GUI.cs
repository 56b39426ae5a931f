// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, GUISkin): controls answer the host's click inside their rect, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public RectOffset overflow = new RectOffset();
		public Font font;
		public ImagePosition imagePosition = ImagePosition.ImageLeft;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public TextClipping clipping = TextClipping.Overflow;
		public bool wordWrap;
		public bool stretchWidth = true;
		public bool stretchHeight;
		public float fixedWidth;
		public float fixedHeight;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			hover = new GUIStyleState { background = other.hover.background, textColor = other.hover.textColor };
			overflow = new RectOffset(other.overflow.left, other.overflow.right, other.overflow.top, other.overflow.bottom);
			font = other.font;
			imagePosition = other.imagePosition;
			alignment = other.alignment;
			clipping = other.clipping;
			wordWrap = other.wordWrap;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		// approximate text metrics: a line is the default 13 pixels high, a character half of it wide
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0f)
				return fixedHeight;
			// The style's font is ignored here, unlike Unity, which measures the text with it.
			float fSize = 13f;
			float fCharWidth = fSize * 0.5f;
			int iLines = 0;
			foreach (string strLine in (content.text ?? string.Empty).Split('\n'))
			{
				if (!wordWrap || width <= 0f)
				{
					iLines++;
					continue;
				}
				int iLineChars = 0;
				iLines++;
				foreach (string strWord in strLine.Split(' '))
				{
					int iNeeded = iLineChars == 0 ? strWord.Length : iLineChars + 1 + strWord.Length;
					if (iLineChars > 0 && iNeeded * fCharWidth > width)
					{
						iLines++;
						iLineChars = strWord.Length;
					}
					else
						iLineChars = iNeeded;
				}
			}
			return iLines * fSize;
		}
	}

	public class GUISkin
	{
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static int depth;
		private static GUISkin s_skin;
		// open groups, scroll views and windows: the offset of their contents and their visible rect, in screen GUI coordinates
		private static Stack<Rect> s_stackClip = new Stack<Rect>();
		private static Stack<Vector2> s_stackOffset = new Stack<Vector2>();
		private static int s_iFrame = -1;

		public static GUISkin skin
		{
			get
			{
				if (s_skin == null)
					s_skin = new GUISkin();
				return s_skin;
			}
		}

		private static Vector2 offset { get { return s_stackOffset.Count > 0 ? s_stackOffset.Peek() : Vector2.zero; } }

		// groups left open by an earlier frame's OnGUI are dropped, as Unity starts each OnGUI afresh
		private static void checkFrame()
		{
			if (s_iFrame == Time.frameCount)
				return;
			s_iFrame = Time.frameCount;
			s_stackClip.Clear();
			s_stackOffset.Clear();
		}

		// the click of this frame in GUI coordinates (y down) relative to the open groups, or false
		private static bool click(Rect position, out Vector2 v2Local)
		{
			v2Local = Vector2.zero;
			if (!Input.GetMouseButtonDown(0))
				return false;
			Vector3 v3Mouse = Input.mousePosition;
			Vector2 v2Gui = new Vector2(v3Mouse.x, Screen.height - v3Mouse.y);
			checkFrame();
			if (s_stackClip.Count > 0 && !s_stackClip.Peek().Contains(v2Gui))
				return false;
			v2Local = v2Gui - offset;
			return position.Contains(v2Local);
		}

		private static void push(Rect rectVisible, Vector2 v2Offset)
		{
			checkFrame();
			Vector2 v2Parent = offset;
			Rect rectScreen = new Rect(rectVisible.x + v2Parent.x, rectVisible.y + v2Parent.y, rectVisible.width, rectVisible.height);
			if (s_stackClip.Count > 0)
			{
				Rect rectParent = s_stackClip.Peek();
				float fXMin = Mathf.Max(rectScreen.xMin, rectParent.xMin), fYMin = Mathf.Max(rectScreen.yMin, rectParent.yMin);
				rectScreen = new Rect(fXMin, fYMin, Mathf.Max(0f, Mathf.Min(rectScreen.xMax, rectParent.xMax) - fXMin), Mathf.Max(0f, Mathf.Min(rectScreen.yMax, rectParent.yMax) - fYMin));
			}
			s_stackClip.Push(rectScreen);
			s_stackOffset.Push(v2Parent + v2Offset);
		}

		private static void pop()
		{
			checkFrame();
			if (s_stackClip.Count > 0)
			{
				s_stackClip.Pop();
				s_stackOffset.Pop();
			}
		}

		public static void BeginGroup(Rect position)
		{
			push(position, new Vector2(position.x, position.y));
		}

		public static void EndGroup()
		{
			pop();
		}

		// the scroll position is clamped to the content; scrolling itself is left to the game's code
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			push(position, new Vector2(position.x - viewRect.x - scrollPosition.x, position.y - viewRect.y - scrollPosition.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			pop();
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style)
		{
			push(clientRect, new Vector2(clientRect.x, clientRect.y));
			try
			{
				// func is called at once, inside the caller's open groups, unlike Unity, which
				// calls window functions after the OnGUI that declared them. The returned rect is
				// never moved by dragging.
				func(id);
			}
			finally
			{
				pop();
			}
			return clientRect;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
		}

		public static bool Button(Rect position, string text)
		{
			Vector2 v2Local;
			// A press counts on the frame the mouse goes down inside the rect, unlike Unity, whose
			// button returns true on release over it.
			return click(position, out v2Local);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Button(position, string.Empty);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return Button(position, string.Empty);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Vector2 v2Local;
			// Only the frame of the press sets the value, at the pressed point between the ends.
			// Unlike Unity, dragging afterwards changes nothing.
			if (!click(position, out v2Local) || position.width <= 0f)
				return value;
			return Mathf.Lerp(leftValue, rightValue, (v2Local.x - position.x) / position.width);
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			Vector2 v2Local;
			if (contents == null || contents.Length == 0 || xCount < 1 || !click(position, out v2Local))
				return selected;
			int iRows = (contents.Length + xCount - 1) / xCount;
			int iColumn = Mathf.Min(xCount - 1, (int)((v2Local.x - position.x) / (position.width / xCount)));
			int iRow = Mathf.Min(iRows - 1, (int)((v2Local.y - position.y) / (position.height / iRows)));
			int iIndex = iRow * xCount + iColumn;
			return iIndex < contents.Length ? iIndex : selected;
		}
	}

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options)
		{
		}
	}
}
