/*
 * Keeps, in memory on this component, the colour-picker state of each capsule: four slots per
 * balloon skin and four for the basket. Each slot holds a picker position, a brightness and a pure
 * colour, and brightness -1 marks a slot never saved. Loading an unsaved slot returns Vector3.one
 * and -1 together with the slot's initial colour. That colour is clear for balloon skins and white
 * for the basket, and ShopCapsuleManager uses it to decide whether a capsule is active.
 */
using UnityEngine;

public class ShopCapsuleSaveLoadTemp : MonoBehaviour
{
	
	[System.Serializable]
	private class CapsuleSave
	{
		#region Variables
		
		[System.Serializable]
		private class CapsulePositions
		{
			private Vector3 m_v3PointerPos = Vector3.zero;
			private float m_fBrightness = 0.5f;
			private Color m_pureColor = Color.white;
			
			public CapsulePositions(Vector3 _v3PointerPos, float _fBrightness, Color _color)
			{
				m_v3PointerPos = _v3PointerPos;
				m_fBrightness = _fBrightness;
				m_pureColor = _color;
			}
			
			public Vector3 v3PointerPos
			{
				get
				{
					return m_v3PointerPos;
				}
			}
			
			public float fBrightness
			{
				get
				{
					return m_fBrightness;
				}
			}
			public Color pureColor
			{
				get
				{
					return m_pureColor;
				}
				
				set
				{
					m_pureColor = value;
				}
			}
		}
		
		/// <summary>
		/// Cleared by the first save into any slot of this set and never set back.
		/// </summary>
		private bool m_bNoSingleSaveYet = true;
		
		private CapsulePositions[] m_capsulePositions;
		#endregion
		public CapsuleSave()
		{
			// The clear colour leaves every balloon capsule inactive until a value is saved for
			// it.
			m_capsulePositions = new CapsulePositions[]{
			new CapsulePositions(Vector3.one, -1, Color.clear),
			new CapsulePositions(Vector3.one, -1, Color.clear),
			new CapsulePositions(Vector3.one, -1, Color.clear),
			new CapsulePositions(Vector3.one, -1, Color.clear)
			};
		}
		
		/// <summary>
		/// Basket slots start with the given colour, so their capsules count as active before
		/// anything is saved.
		/// </summary>
		public CapsuleSave(Color _color)
		{
			m_capsulePositions = new CapsulePositions[]{
			new CapsulePositions(Vector3.one, -1, _color),
			new CapsulePositions(Vector3.one, -1, _color),
			new CapsulePositions(Vector3.one, -1, _color),
			new CapsulePositions(Vector3.one, -1, _color)
			};
		}
		public bool bNoSingleSaveYet
		{
			get
			{
				return m_bNoSingleSaveYet;
			}
		}
		
		/// <summary>
		/// Replaces the slot with a new object; a saved brightness of exactly -1 would read back as
		/// unsaved.
		/// </summary>
		public void saveAtCapsulePosition(int _iCapsulePosition, Vector3 _v3PointerPos, float _fBrightness, Color _color)
		{
			m_capsulePositions[_iCapsulePosition] = new CapsuleSave.CapsulePositions(_v3PointerPos, _fBrightness, _color);
			m_bNoSingleSaveYet = false;
		}
		
		public void loadAtCapsulePosition(int _iCapsulePosition, out Vector3 _v3PointerPos, out float _fBrightness, out Color _color)
		{
			// Only brightness is tested; for an unsaved slot the stored position is not returned.
			if(m_capsulePositions[_iCapsulePosition].fBrightness != -1)
			{
				_v3PointerPos = m_capsulePositions[_iCapsulePosition].v3PointerPos;
				_fBrightness = m_capsulePositions[_iCapsulePosition].fBrightness;
				_color = m_capsulePositions[_iCapsulePosition].pureColor;
			}
			else
			{
				_v3PointerPos = Vector3.one;
				_fBrightness = -1;
				_color = m_capsulePositions[_iCapsulePosition].pureColor;
			}
		}
	}
	 
	public ShopSelectBalloonSkin[] m_arBalloonSkins;
	
	private CapsuleSave[] m_balloonSkinsCapsules;
	private CapsuleSave m_basketCapsules;
	
	private void Awake()
	{
		// One set per skin listed in the inspector; the skin index passed to saveBalloon and
		// loadBalloon must be below this length.
		m_balloonSkinsCapsules = new CapsuleSave[m_arBalloonSkins.Length];
		for (int i = 0; i < m_balloonSkinsCapsules.Length; i++) 
		{
			m_balloonSkinsCapsules[i] = new CapsuleSave(); 
		}
		m_basketCapsules = new CapsuleSave(Color.white);
	}
	
	public void saveBalloon(int _iSelectedBalloonSkin, int _iCapsulePosition, Vector3 _v3PointerPos, float _fBrightness, Color _pureColor)
	{
		m_balloonSkinsCapsules[_iSelectedBalloonSkin].saveAtCapsulePosition(_iCapsulePosition, _v3PointerPos, _fBrightness, _pureColor);
	}
	
	public void loadBalloon(int _iSelectedBalloonSkin, int _iCapsulePosition, out Vector3 _v3PointerPos, out float _fBrightness, out Color _pureColor)
	{
		m_balloonSkinsCapsules[_iSelectedBalloonSkin].loadAtCapsulePosition(_iCapsulePosition, out _v3PointerPos, out _fBrightness, out _pureColor);
	}
	
	public void saveBasket(int _iCapsulePosition, Vector3 _v3PointerPos, float _fBrightness, Color _pureColor)
	{
		m_basketCapsules.saveAtCapsulePosition(_iCapsulePosition, _v3PointerPos, _fBrightness, _pureColor);
	}
	
	public void loadBasket(int _iCapsulePosition, out Vector3 _v3PointerPos, out float _fBrightness, out Color _pureColor)
	{
		m_basketCapsules.loadAtCapsulePosition(_iCapsulePosition, out _v3PointerPos, out _fBrightness, out _pureColor);
	}
	
	/// <summary>
	/// True while no slot of that skin has been saved.
	/// </summary>
	public bool bBalloonNoSingleSaveYet(int _iSelectedBalloonSkin)
	{
		return m_balloonSkinsCapsules[_iSelectedBalloonSkin].bNoSingleSaveYet;
	}
}
