/*
 * Singleton color list that DrawMapButtonLines indexes by area number to tint lines.
 */
using UnityEngine;

public class AreaColors : MiSingletonMortal<AreaColors> {
	
	public Color[] m_arColors;
	
}
