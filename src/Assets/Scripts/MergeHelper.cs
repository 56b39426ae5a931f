/*
 * Builds a new SaveDataPlayer from a local and a cloud one field by field, and reports through a
 * ref flag whether they differed. Scalars keep the larger value, and int arrays keep the larger or
 * smaller value per index. Entries present on only one side are copied from that side.
 * Achievements keep the earliest achieved entry, and levels merge by unlock value and best score.
 * Star totals are recomputed from level highscores, and strings come from the local side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MergeHelper {
	#region Getter
	
	// ShortCut for all int-Types (and some extra)
	private static Type getMerged<Type>( Type _tLocal, Type _tCloud, 
						 MergeType _mergeType, ref bool _bMerged ) where Type: IComparable {
		// The flag is only ever set, never cleared. PreferMax returns the larger value and any
		// other mode the smaller; e.g. local 3 and cloud 5 give 5 with PreferMax and 3 with
		// PreferMin, and ties return cloud.
		bool bMerged = false;
		if( !EqualityComparer<Type>.Default.Equals( _tLocal, _tCloud ) ) {
			bMerged = true;
		}
		
		//update ref only if necessary else keep result
		_bMerged |= bMerged;
		
		switch( _mergeType ) {
		case MergeType.PreferMax:
			return (_tLocal.CompareTo(_tCloud) > 0) ? _tLocal : _tCloud;
		default:
			return (_tLocal.CompareTo(_tCloud) < 0) ? _tLocal : _tCloud;
		}
	}
	
	/// <summary>
	/// If either array is null, a clone of the other is returned and _bMerged is left unchanged.
	/// </summary>
	private static Type[] getMergedArray<Type>( Type[] _arLocal, Type[] _arCloud, Func<Type, Type, Type> _funcMerge,
					    Func<Type, Type> _funcClone, ref bool _bMerged ) {
		bool bMerged = false;
		if( _arCloud == null ) {
			return getClonedArray( _arLocal, _funcClone );
		}
		if( _arLocal == null ) {
			return getClonedArray( _arCloud, _funcClone );
		}
		
		// A length difference counts as merged; e.g. local [3,1] and cloud [2,1,4] with max give
		// [3,1,4] and set the flag.
		if( _arLocal.Length != _arCloud.Length ) {
			bMerged = true;
		}
		
		//init according to max of size
		Type[] arNew = new Type[Mathf.Max( _arLocal.Length, _arCloud.Length )];
		for( int iIndex = 0; iIndex < arNew.Length; ++iIndex ) {
			if( iIndex >= _arLocal.Length ) { //iIndex exceeds for local -> return cloud
				arNew[iIndex] = _funcClone( _arCloud[iIndex] );
			}
			else if( iIndex >= _arCloud.Length ) { //iIndex exceeds for cloud -> return local 
				arNew[iIndex] = _funcClone( _arLocal[iIndex] );
			}
			else if( !EqualityComparer<Type>.Default.Equals( _arLocal[iIndex], _arCloud[iIndex] ) ) { //for example int[]
				bMerged = true;
				arNew[iIndex] = _funcMerge( _arLocal[iIndex], _arCloud[iIndex] );
			}
			else {
				arNew[iIndex] = _funcClone( _arLocal[iIndex] );
			}
		}
		
		//update ref only if necessary else keep result
		_bMerged = (_bMerged || bMerged);
		return arNew;
	}
	
	private static Type[] getClonedArray<Type>( Type[] _arType, Func<Type, Type> _funcClone ) {
		// A null array stays null; otherwise every element goes through _funcClone.
		if( _arType == null ) {
			return null;
		}
		
		Type[] arClone = new Type[_arType.Length];
		for( int iIndex = 0; iIndex < arClone.Length; ++iIndex ) {
			arClone[iIndex] = _funcClone( _arType[iIndex] );
		}
		
		return arClone;
	}
	#endregion
	
	#region SaveDataPlayer
	private enum MergeType {
		PreferMin,
		PreferMax
	}
	public static SaveDataPlayer getMergedSaveDataPlayer( SaveDataPlayer _saveDataPlayerLocal, SaveDataPlayer _saveDataPlayerCloud, ref bool _bMerged ) {
		// Any value the caller passed in is discarded.
		_bMerged = false;
		
		// if no cloud data could be loaded just use local
		if( _saveDataPlayerCloud == null ) {
			// When one side is null, the other object itself is returned, not a copy, and the flag
			// stays false.
			return _saveDataPlayerLocal;
		}
		
		if( _saveDataPlayerLocal == null ) {
			return _saveDataPlayerCloud;
		}
		
		SaveDataPlayer saveDataPlayerMerged = new SaveDataPlayer();
		saveDataPlayerMerged.m_arrayIntLevelProgress = getMergedArray<int>( _saveDataPlayerLocal.m_arrayIntLevelProgress, //Higher Value preferred 
										    _saveDataPlayerCloud.m_arrayIntLevelProgress, 
										    mergeIntArrayMax, 
										    cloneInt, ref _bMerged );
		saveDataPlayerMerged.m_arrayIntPrice = getMergedArray<int>( _saveDataPlayerLocal.m_arrayIntPrice, //lower value preferred 
										    _saveDataPlayerCloud.m_arrayIntPrice, 
								   		    mergeIntArrayMin,
								    		    cloneInt, ref _bMerged );
		saveDataPlayerMerged.m_arraySaveDataAchievements = getMergedArray<SaveDataAchievement>( _saveDataPlayerLocal.m_arraySaveDataAchievements,
													_saveDataPlayerCloud.m_arraySaveDataAchievements,
													mergeSaveDataAchievement, cloneSaveDataAchievement, ref _bMerged );
		saveDataPlayerMerged.m_arraySaveDataLevel = getMergedArray<SaveDataLvl>( _saveDataPlayerLocal.m_arraySaveDataLevel,
										     _saveDataPlayerCloud.m_arraySaveDataLevel,
										     mergeSaveDataLvl, cloneSaveDataLvl, ref _bMerged );
		saveDataPlayerMerged.m_fTotalDistance = getMerged<float>( _saveDataPlayerLocal.m_fTotalDistance, _saveDataPlayerCloud.m_fTotalDistance, MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_fTotalPlayTime = getMerged<float>( _saveDataPlayerLocal.m_fTotalPlayTime, _saveDataPlayerCloud.m_fTotalPlayTime, MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_iLastLevel = getMerged<int>( _saveDataPlayerLocal.m_iLastLevel, _saveDataPlayerCloud.m_iLastLevel, MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_iLevelProgress = getMerged<int>( _saveDataPlayerLocal.m_iLevelProgress, _saveDataPlayerCloud.m_iLevelProgress, MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_iSkinsUnlocked = getMerged<int>( _saveDataPlayerLocal.m_iSkinsUnlocked, _saveDataPlayerCloud.m_iSkinsUnlocked, MergeType.PreferMax, ref _bMerged );
		// Stars equal the sum of m_iHighscore over the merged levels; e.g. highscores 3, 2 and 0
		// give 5 for both m_iStars and m_iTotalStars.
		int iStarTmp = 0;
		if( saveDataPlayerMerged.m_arraySaveDataLevel != null ) { //neither save has level data
			foreach( SaveDataLvl dataTmp in saveDataPlayerMerged.m_arraySaveDataLevel ) {
				iStarTmp += dataTmp.m_iHighscore;
			}
		}
		saveDataPlayerMerged.m_iStars = iStarTmp;
		saveDataPlayerMerged.m_iTotalStars = iStarTmp;
		// Any mismatch with either input marks a merge, even when local and cloud agree with each
		// other but not with the recomputed sum.
		if( saveDataPlayerMerged.m_iStars != _saveDataPlayerLocal.m_iStars
			|| saveDataPlayerMerged.m_iTotalStars != _saveDataPlayerLocal.m_iTotalStars
			|| saveDataPlayerMerged.m_iStars != _saveDataPlayerCloud.m_iStars
			|| saveDataPlayerMerged.m_iTotalStars != _saveDataPlayerCloud.m_iTotalStars ) {
			_bMerged = true;
		}
			
		saveDataPlayerMerged.m_iTotalDeaths = getMerged<int>( _saveDataPlayerLocal.m_iTotalDeaths, _saveDataPlayerCloud.m_iTotalDeaths, 
								      MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_iTotalTornados = getMerged<int>( _saveDataPlayerLocal.m_iTotalTornados, _saveDataPlayerCloud.m_iTotalTornados, 
									MergeType.PreferMax, ref _bMerged );
		saveDataPlayerMerged.m_iTotalWind = getMerged<int>( _saveDataPlayerLocal.m_iTotalWind, _saveDataPlayerCloud.m_iTotalWind, 
								    MergeType.PreferMax, ref _bMerged );
		// Strings take the local value and never affect the flag.
		saveDataPlayerMerged.m_strLanguage = _saveDataPlayerLocal.m_strLanguage;
		saveDataPlayerMerged.m_strLastLevelBonusMap = _saveDataPlayerLocal.m_strLastLevelBonusMap;
		saveDataPlayerMerged.m_strLastLevelWorldMap = _saveDataPlayerLocal.m_strLastLevelWorldMap;
		saveDataPlayerMerged.m_strVersion = _saveDataPlayerLocal.m_strVersion;
		
		return saveDataPlayerMerged;
	}
	#endregion
	
	#region Merge Method Wrappers	
	// For int Array
	private static int mergeIntArrayMax( int x, int y ) { return (x > y) ? x : y; }
	/// <summary>
	/// Used for prices, where the lower value wins.
	/// </summary>
	private static int mergeIntArrayMin( int x, int y ) { return (x < y) ? x : y; }
	private static int cloneInt( int x ) { return x; }
	
	// For SaveDataAchievement Array
	private static SaveDataAchievement mergeSaveDataAchievement( SaveDataAchievement x, SaveDataAchievement y ) {
		// Only reached for unequal pairs. An achieved entry wins over an unachieved one, and if
		// both are achieved the earlier date wins; e.g. neither achieved returns a clone of x, the
		// local entry.
		if( y == null ) {
			return SaveDataAchievement.Clone( x );
		}
		if( x == null ) {
			return SaveDataAchievement.Clone( y );
		}
		
		if( !y.m_bAchieved ) {
			return SaveDataAchievement.Clone( x );
		}
		if( !x.m_bAchieved ) {
			return SaveDataAchievement.Clone( y );
		}
		
		//both at least achieved, return earlier achieved
		return (x.m_dateTime < y.m_dateTime) ? SaveDataAchievement.Clone( x ) : SaveDataAchievement.Clone( y );
	}
	private static SaveDataAchievement cloneSaveDataAchievement( SaveDataAchievement x ) {
		return SaveDataAchievement.Clone( x );
	}
		
	// For SaveDataLvl Array
	private static SaveDataLvl mergeSaveDataLvl( SaveDataLvl x, SaveDataLvl y ) {
		// Any nonzero unlock value on the cloud side returns the local entry, and then one on the
		// local side returns the cloud entry. Only when both are 0 is the highscore maxed and the
		// star bonus ORed; e.g. highscores 2 and 3, with the bonus on one side, give 3 with the
		// bonus.
		if( y == null ) {
			return SaveDataLvl.Clone( x );
		}
		if( x == null ) {
			return SaveDataLvl.Clone( y );
		}
		
		if( y.m_iUnlockValue != 0 ) { //might be 0 or 1 or LVL_LOCKED
			return SaveDataLvl.Clone( x );
		}
		if( x.m_iUnlockValue != 0 ) {
			return SaveDataLvl.Clone( y );
		}
		
		SaveDataLvl saveDataLvlMerged = new SaveDataLvl();
		saveDataLvlMerged.m_iHighscore = Mathf.Max( x.m_iHighscore, y.m_iHighscore );
		saveDataLvlMerged.m_iUnlockValue = 0;
		saveDataLvlMerged.m_bStarBonus = (x.m_bStarBonus || y.m_bStarBonus);
		
		return saveDataLvlMerged;
	}
	private static SaveDataLvl cloneSaveDataLvl( SaveDataLvl x ) {
		return SaveDataLvl.Clone( x );
	}
	#endregion
}
