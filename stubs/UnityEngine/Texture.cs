// Stand-in for UnityEngine.Texture / Texture2D (Unity 4): pixels kept in memory (row 0 at the bottom), PNG work handed to BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_iWidth;
		internal int m_iHeight;
		public FilterMode filterMode = FilterMode.Bilinear;

		public int width { get { return m_iWidth; } }
		public int height { get { return m_iHeight; } }
	}

	public class Texture2D : Texture
	{
		private bool m_bAlpha;
		private Color[] m_arrPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_bAlpha = format != TextureFormat.RGB24;
			m_iWidth = Math.Max(width, 0);
			m_iHeight = Math.Max(height, 0);
			m_arrPixels = new Color[m_iWidth * m_iHeight];
			for (int i = 0; i < m_arrPixels.Length; i++)
				m_arrPixels[i] = store(Color.white);
		}

		// 8 bits a channel; no alpha channel for RGB24
		private Color store(Color c)
		{
			return new Color(quantize(c.r), quantize(c.g), quantize(c.b), m_bAlpha ? quantize(c.a) : 1f);
		}

		private static float quantize(float f)
		{
			return toByte(f) / 255f;
		}

		private static byte toByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}

		// out of range coordinates repeat (the default wrap mode)
		public Color GetPixel(int x, int y)
		{
			if (m_arrPixels.Length == 0)
				return Color.clear;
			x = ((x % m_iWidth) + m_iWidth) % m_iWidth;
			y = ((y % m_iHeight) + m_iHeight) % m_iHeight;
			return m_arrPixels[y * m_iWidth + x];
		}

		/// <summary>
		/// miplevel is ignored; in Unity, a level above 0 gives that smaller mip level's pixels.
		/// </summary>
		public Color[] GetPixels(int miplevel = 0)
		{
			return (Color[])m_arrPixels.Clone();
		}

		public void SetPixels(Color[] colors, int miplevel = 0)
		{
			if (colors == null || colors.Length != m_arrPixels.Length)
			{
				Debug.LogError("Texture2D.SetPixels: array size does not match the texture size");
				return;
			}
			Color[] arr = new Color[colors.Length];
			for (int i = 0; i < colors.Length; i++)
				arr[i] = store(colors[i]);
			m_arrPixels = arr;
		}

		/// <summary>
		/// Empty body; in Unity, Apply uploads changes to the GPU, but here GetPixel sees SetPixels
		/// at once.
		/// </summary>
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			// always RGBA: BigGustave 1.0.6 writes broken RGB-only images
			PngBuilder builder = PngBuilder.Create(m_iWidth, m_iHeight, true);
			for (int y = 0; y < m_iHeight; y++)
			{
				for (int x = 0; x < m_iWidth; x++)
				{
					Color c = m_arrPixels[y * m_iWidth + x];
					builder.SetPixel(new Pixel(toByte(c.r), toByte(c.g), toByte(c.b), toByte(c.a), false), x, m_iHeight - 1 - y);
				}
			}
			return builder.Save();
		}

		// replaces size and pixels with the PNG's (ARGB32 then, as Unity); false (texture unchanged) when the data is no PNG
		public bool LoadImage(byte[] data)
		{
			Png png;
			try
			{
				png = Png.Open(data);
			}
			catch (Exception)
			{
				return false;
			}
			m_iWidth = png.Width;
			m_iHeight = png.Height;
			m_bAlpha = true;
			m_arrPixels = new Color[m_iWidth * m_iHeight];
			for (int y = 0; y < m_iHeight; y++)
			{
				for (int x = 0; x < m_iWidth; x++)
				{
					Pixel p = png.GetPixel(x, m_iHeight - 1 - y);
					m_arrPixels[y * m_iWidth + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1f);
				}
			}
			return true;
		}
	}
}
