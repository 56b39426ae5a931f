/*
 * Stores the shop's paint choices: a pattern index and, for both balloon and basket, four colours
 * and four colour-picker positions. SaveDataColor keeps RGBA plus a brightness and converts
 * implicitly to a Unity Color. Both types write and read their members under fixed names through
 * ISerializable, so each constructor must use the same names as its GetObjectData.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class SaveDataShop:ISerializable, ISaveData{
	
	[System.Serializable]
	public struct SaveDataColor:ISerializable
	{
		public float r,g,b,a;
		public float brightness;
		
		public SaveDataColor( SerializationInfo _info, StreamingContext _context ) 
		{
			this.r			=(float)_info.GetValue("r",typeof(float));
			this.g			=(float)_info.GetValue("g",typeof(float));
			this.b			=(float)_info.GetValue("b",typeof(float));
			this.a			=(float)_info.GetValue("a",typeof(float));
			this.brightness	=(float)_info.GetValue("brightness",typeof(float));
		}
		
		
		public void GetObjectData( SerializationInfo _info, StreamingContext _context ) 
		{	
			_info.AddValue("r",				r);
			_info.AddValue("g" ,			g);
			_info.AddValue("b",				b);
			_info.AddValue("a",				a);
			_info.AddValue("brightness",	brightness);
		}
		
		/// <summary>
		/// Sets only the RGBA components; brightness keeps whatever value it had.
		/// </summary>
		public void setColor(Color _color)
		{
			setColor(_color.r, _color.g, _color.b, _color.a);
		}
		
		public void setColor(float _r, float _g, float _b, float _a)
		{
			r = _r;
			g = _g;
			b = _b;
			a = _a;
		}
		
		/// <summary>
		/// Brightness is dropped, so going Color to SaveDataColor and back keeps RGBA only.
		/// </summary>
		public static implicit operator Color(SaveDataColor _color)
		{
			return new Color(_color.r, _color.g, _color.b, _color.a);
		}
	}
	
	public int m_iPattern;
	
	/// <summary>
	/// Four entries each, one per colour capsule; the deserialization constructor replaces these
	/// arrays with whatever length was stored.
	/// </summary>
	public SaveDataColor[] m_savedColorsBallon = new SaveDataColor[]{new SaveDataColor(), new SaveDataColor(), new SaveDataColor(), new SaveDataColor()};
	public SaveDataColor[] m_savedColorsBasket = new SaveDataColor[]{new SaveDataColor(), new SaveDataColor(), new SaveDataColor(), new SaveDataColor()};
	
	public Vector3[] m_v3BalloonPickerPositions = new Vector3[]{new Vector3(), new Vector3(), new Vector3(), new Vector3()};
	public Vector3[] m_v3BasketPickerPositions = new Vector3[]{new Vector3(), new Vector3(), new Vector3(), new Vector3()};
	
	
	public SaveDataShop( SerializationInfo _info, StreamingContext _context ) 
	{
		m_iPattern 		= (int)_info.GetValue("m_iPattern",typeof(int));
		m_savedColorsBallon	= (SaveDataColor[])_info.GetValue("m_savedColorsBallon",typeof(SaveDataColor[]));
		m_savedColorsBasket	= (SaveDataColor[])_info.GetValue("m_savedColorsBasket",typeof(SaveDataColor[]));
		m_v3BalloonPickerPositions	= (Vector3[])_info.GetValue("m_v3BalloonPickerPositions",typeof(Vector3[]));
		m_v3BasketPickerPositions	= (Vector3[])_info.GetValue("m_v3BasketPickerPositions",typeof(Vector3[]));
	}
	
	public SaveDataShop()
	{
		// A new record starts at pattern -1 instead of the int default 0.
		m_iPattern = -1;
	}

	public void GetObjectData( SerializationInfo _info, StreamingContext _context ) 
	{	
		_info.AddValue("m_iPattern",m_iPattern);
		_info.AddValue("m_savedColorsBallon",m_savedColorsBallon);
		_info.AddValue("m_savedColorsBasket",m_savedColorsBasket);
		_info.AddValue("m_v3BalloonPickerPositions", m_v3BalloonPickerPositions);
		_info.AddValue("m_v3BasketPickerPositions", m_v3BasketPickerPositions);
	}
}
