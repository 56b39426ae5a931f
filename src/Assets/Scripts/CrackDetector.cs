/*
 * Keeps itself across scene loads and, when the "opt" preference holds "true", freezes time and
 * shows an alert. Its button loads the start menu and, one real-time second later, opens a web
 * page. Otherwise the component disables itself, so Update never runs.
 */
using System;
using UnityEngine;
using System.Collections;

public class CrackDetector : MonoBehaviour {
	bool m_bCracked = false;
	bool m_bIsCrackAlert = false;
	
	void Start () {
		DontDestroyOnLoad( this.gameObject ); //to keep in stop/start game
		EtceteraAndroidManager.alertButtonClickedEvent += eClickedOkay;
		string sha1Thumb = PlayerPrefs.GetString( "opt" );
		if( sha1Thumb != null
		    && sha1Thumb.Equals( "true" ) ) { //Cracked!
			m_bCracked = true;
			enabled = true;
			Time.timeScale = 0.0f;
			m_bIsCrackAlert = true;
			EtceteraAndroid.showAlert( MenuStrings.strCrackDetected, MenuStrings.strPleaseBuy, MenuStrings.strOkay );
		}
		else {
			enabled = false;	
		}
	}
	
	void Update () {
		if( m_bCracked ) {
			// Reapplied every frame so a timeScale set elsewhere cannot unfreeze the game while
			// m_bCracked is true.
			Time.timeScale = 0.0f;
		}
	}
	void eClickedOkay( string _strButton ) {
		StartCoroutine( showWebPage() );
		PlayerProfile.m_loadingHandler.load( "StartMenu", false );
		m_bIsCrackAlert = false;
	}
	System.Collections.IEnumerator showWebPage() {
		float fStartTime = Time.realtimeSinceStartup;
		while( Time.realtimeSinceStartup - fStartTime < 1.0f ) { //real time: the game is frozen
			yield return 0;
		}
		Application.OpenURL( MenuStrings.strBuyAndroid );
	}
}
