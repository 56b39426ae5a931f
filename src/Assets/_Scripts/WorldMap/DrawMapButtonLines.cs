/*
 * Collects the map buttons under this object, sorts them with ParentNameComparer, and links each
 * reachable button to the nearest earlier non-optional button with a line sprite tinted by its
 * area color. The static instance exposes the sorted list, which next/previous lookups and
 * CloudManager use as the level order. Lines are created in Start at full length; drawLine can
 * redraw one at a partial length.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawMapButtonLines : MonoBehaviour {

	public Transform m_transLineBetweenButtons;

	private static DrawMapButtonLines m_instance;
	public static DrawMapButtonLines instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Owns one instantiated line transform, placed at the segment midpoint and rotated about its
	/// local forward axis by the segment's angle in the x-z plane.
	/// </summary>
	private class MapLine
	{
		public Vector3 m_v3Start;
		public Vector3 m_v3End;
		public Transform m_transLine;

		public MapLine(Transform _transPrefab, Vector3 _v3Start, Vector3 _v3End, Transform _transParent, int _iNumber)
		{
			m_v3Start = _v3Start;
			m_v3End = _v3End;

			Vector3 line = m_v3End - m_v3Start;
			m_transLine = (Transform) Instantiate(_transPrefab, m_v3Start + line/2, Quaternion.identity);
			m_transLine.parent = _transParent;
			m_transLine.localRotation = Quaternion.identity;
			// Atan2 of the z and x differences gives the heading; ends 3 apart in both x and z
			// give 45 degrees.
			float fAngle = Mathf.Rad2Deg * Mathf.Atan2((m_v3End.z - m_v3Start.z), (m_v3End.x - m_v3Start.x));
			m_transLine.Rotate(Vector3.forward, fAngle, Space.Self);

			// The color index comes from the button's list index, treated as a level number.
			int iAreaOfLevel = LevelOrder.iAreaOfLevel(_iNumber);
			
			m_transLine.GetComponentInChildren<UISprite>().color = AreaColors.instance.m_arColors[iAreaOfLevel];
		}

		public void draw(float _fDistance)
		{
			Vector3 v3 = m_v3End - m_v3Start;
			Transform oldParent = m_transLine.parent; // transform.parent is null insted of _transParent while using transform.position, therefor its temp set to null

			m_transLine.parent = null;
			// At distance 1 the line is centered on the segment at full length. At 0.5 its center
			// sits 0.35 of the way along (v3*0.25 + v3*0.1), and its x scale is half the segment
			// length.
			m_transLine.position = (m_v3Start + v3 * 0.5f * _fDistance + v3 * (1.0f - _fDistance) * 0.2f);
			m_transLine.localScale = new Vector3(v3.magnitude * _fDistance, m_transLine.localScale.y, m_transLine.localScale.z);

			m_transLine.parent = oldParent;
		}
	}
	
	public List<MapButtonNGUI> m_listMapButtons = new List<MapButtonNGUI>();
	private List<MapLine> m_listTransLines = new List<MapLine>();
	
	private void Awake()
	{
		m_instance = this;

		MapButtonNGUI[] arMapButtons = this.GetComponentsInChildren<MapButtonNGUI>();
		for(int i = 0; i < arMapButtons.Length; ++i)
		{
			m_listMapButtons.Add(arMapButtons[i]);
		}

		m_listMapButtons.Sort(new ParentNameComparer<MapButtonNGUI>());
	}

	private void Start()
	{
		drawLines();
	}

	public void drawLines()
	{
		// Stops at the first button that cannot be reached, so lines end there. Button i's line is
		// element i-1 of m_listTransLines, so drawLine takes the line index, not the button index.
		for(int i = 1; m_listMapButtons != null && i < m_listMapButtons.Count && m_listMapButtons[i].canReachLevel; ++i)
		{
			createLine(i);
			if(i > 0)
			{
				drawLine(i-1, 1.0f);
			}
		}
	}

	private void createLine(int _iLine)
	{
		Vector3 currentPos = m_listMapButtons[_iLine].transform.position;
		Vector3 lastPos;
		
		// Walks back past optional-level buttons so lines join main-path levels. If button 6 is
		// optional, button 7's line starts at button 5.
		int iLineNumberMinusOne = 1;
		while(m_listMapButtons[_iLine-iLineNumberMinusOne].m_bOptionalLevel)
		{
			++iLineNumberMinusOne;
		}
		
		lastPos = m_listMapButtons[_iLine-iLineNumberMinusOne].transform.position;

		m_listTransLines.Add(new MapLine(m_transLineBetweenButtons, lastPos, currentPos, this.transform, _iLine));
	}

	/// <summary>
	///  drawLine with percentage distance to center
	/// </summary>
	/// <param name="_iLine">I line.</param>
	/// <param name="_fDistance">F distance 0.0f-1.0f</param>
	public void drawLine(int _iLine, float _fDistance)
	{
		// Out-of-range indexes are clamped to the first or last line.
		_iLine = Mathf.Clamp(_iLine, 0, m_listTransLines.Count-1);
		m_listTransLines[_iLine].draw(_fDistance);
	}

	public MapButtonNGUI nextButton(string _strName)
	{
		MapButtonNGUI buttonRes = null;
		// Uses the level number as an index into the sorted button list. Returns null when there
		// is no following button.
		int iLevelNumber = LevelID.levelIDFromString(_strName).iLevelNumber;
		if(m_listMapButtons.Count > iLevelNumber+1)
		{
			buttonRes = m_listMapButtons[iLevelNumber+1];
		}
		return buttonRes;
	}
	public MapButtonNGUI previousButton(string _strName)
	{
		MapButtonNGUI buttonRes = null;
		int iLevelNumber = LevelID.levelIDFromString(_strName).iLevelNumber;
		// Returns null for level 0 or when the list is too short.
		if(iLevelNumber > 0 && m_listMapButtons.Count > iLevelNumber-1)
		{
			buttonRes = m_listMapButtons[iLevelNumber-1];
		}
		return buttonRes;
	}
}
