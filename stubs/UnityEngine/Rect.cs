// Stand-in for UnityEngine.Rect and RectOffset (Unity 4 screen/GUI rectangles, computed for real).
namespace UnityEngine
{
	public struct Rect
	{
		float m_fX;
		float m_fY;
		float m_fWidth;
		float m_fHeight;

		public Rect(float left, float top, float width, float height)
		{
			m_fX = left;
			m_fY = top;
			m_fWidth = width;
			m_fHeight = height;
		}

		public Rect(Rect source) : this(source.x, source.y, source.width, source.height)
		{
		}

		public float x { get { return m_fX; } set { m_fX = value; } }
		public float y { get { return m_fY; } set { m_fY = value; } }
		public float width { get { return m_fWidth; } set { m_fWidth = value; } }
		public float height { get { return m_fHeight; } set { m_fHeight = value; } }
		/// <summary>
		/// The min and max edges are read-only here; in Unity, setting xMin moves the left edge and
		/// keeps xMax.
		/// </summary>
		public float xMin { get { return m_fX; } }
		public float yMin { get { return m_fY; } }
		public float xMax { get { return m_fX + m_fWidth; } }
		public float yMax { get { return m_fY + m_fHeight; } }

		// min edges inside, max edges outside, as in Unity
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public override bool Equals(object other)
		{
			return other is Rect && this == (Rect)other;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}
}
