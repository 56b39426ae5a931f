// the worlds of the levels: the number WW in a level name "level_WW_NN", the index into PlayerProfile.m_arrayIntLevelProgress
public enum eLevelWorld
{
	enumMainMap = 0,
	enumBonusMap = 1
}
