/*
 * Static holder for a cylinder index stack, a WindBlowDraw queue and single LightningX and Hook
 * references. clearAll empties only the two collections.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectManager
{
	public static Stack<int> CylinderStack = new Stack<int>(50);
	public static Queue<WindBlowDraw> WindQueue = new Queue<WindBlowDraw>(100);
	
	public static LightningX s_lightningX = null;
	
	public static Hook m_hook = null;
	
	public static void clearAll() {
		CylinderStack.Clear();
		WindQueue.Clear();
	}
}
