/*
 * Tracks running cloud requests in a list through the extension methods start and finish; bActive
 * is true while any remain.
 */
using System.Collections.Generic;

public static class GPGSAcitvityManager {
	public static bool bFinishedAuthCheck = false;
	public static List<IGPGSActivity> liActivities = new List< IGPGSActivity >();
	
	public static bool bActive() {
		return liActivities.Count > 0;
	}
	
	public static void start( this IGPGSActivity _activity ) {
		liActivities.Add( _activity );
	}
	
	public static void finish( this IGPGSActivity _activity ) {
		// Remove drops one occurrence, so an activity started twice needs two finish calls.
		liActivities.Remove( _activity );
	}
}
