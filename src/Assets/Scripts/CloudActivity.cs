/*
 * Reports whether any cloud save or load is still registered as running.
 */
using UnityEngine;

public static class CloudActivity {
	public static bool bIsActive() {
		return GPGSAcitvityManager.bActive();
	}
}
