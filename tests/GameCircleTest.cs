// cloud save through Amazon GameCircle Whispersync: GameCircleSaveLoad on the stand-in's developer strings.
using System.IO;
using UnityEngine;
using Xunit;

public class GameCircleTest : GameTest
{
	/// <summary>
	/// Serializes a SaveDataPlayer to XmlSerializer text. The conflict test uses this text as the
	/// cloud value from another device, and later looks for "&lt;int&gt;9&lt;/int&gt;" in the
	/// merged cloud string.
	/// </summary>
	static string xml(SaveDataPlayer _data)
	{
		StringWriter writer = new StringWriter();
		new System.Xml.Serialization.XmlSerializer(typeof(SaveDataPlayer)).Serialize(writer, _data);
		return writer.ToString();
	}

	[Fact]
	public void savesAndLoadsBackAProfile()
	{
		bootToStartMenu();
		// Sets three values in different parts of the profile (the progress array, one level's
		// highscore and the total play time), so the load has to bring back each kind.
		PlayerProfile.m_arrayIntLevelProgress[0] = 6;
		PlayerProfile.m_arraySaveDataLevel[5].m_iHighscore = 3;
		PlayerProfile.m_fTotalPlayTime = 321f;
		GameCircleSaveLoad.Save<SaveDataPlayer>(PlayerProfile.copyData(), "PlayerProfile");
		// Resetting and then nulling the progress array means that the values asserted below can
		// only have come from the load, not from memory left over.
		PlayerProfile.reset();
		PlayerProfile.m_arrayIntLevelProgress = null;

		// Load hands the stored data to pasteData, which writes it back into the static profile.
		// The test expects iLevelStars for "level_00_05" to give the highscore 3 stored at index
		// 5.
		GameCircleSaveLoad.Load<SaveDataPlayer>("PlayerProfile", PlayerProfile.pasteData);
		Assert.Equal(6, PlayerProfile.m_arrayIntLevelProgress[0]);
		Assert.Equal(3, PlayerProfile.iLevelStars("level_00_05"));
		Assert.Equal(321f, PlayerProfile.m_fTotalPlayTime);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void conflictsMergeAndMissingDataFallsBack()
	{
		bootToStartMenu();
		// nothing in Whispersync yet: the local file is loaded
		SaveDataPlayer saveLoaded = null;
		// With no cloud value yet, the callback's data is expected to match the prices already in
		// the profile.
		GameCircleSaveLoad.Load<SaveDataPlayer>("PlayerProfile", d => saveLoaded = d);
		Assert.Equal(PlayerProfile.m_arrayIntPrice, saveLoaded.m_arrayIntPrice);

		// no local data: MergeAndSave saves the default data, the profile in memory
		PlayerProfile.m_iTotalWind = 40;
		SaveDataPlayer saveAfterMerge = null;
		// A null first argument stands for no local data. The test then expects both the data
		// passed to the callback and the file read back through SaveLoad to carry the 40 set in
		// memory.
		GameCircleSaveLoad.MergeAndSave<SaveDataPlayer>(null, "PlayerProfile", d => saveAfterMerge = d, true);
		Assert.Equal(40, saveAfterMerge.m_iTotalWind);
		Assert.Equal(40, SaveLoad.Load<SaveDataPlayer>("PlayerProfile").m_iTotalWind);

		// another device's value arrives while the local one differs: merged, pasted and resolved
		PlayerProfile.m_arrayIntPrice[3] = 0;
		GameCircleSaveLoad.Save<SaveDataPlayer>(PlayerProfile.copyData(), "PlayerProfile");
		// The local save holds price 0, while the other device's copy holds price 15 and progress
		// 9. After SimulateCloudValue, the profile is expected to take progress 9, keep price 0,
		// and leave the string out of conflict.
		SaveDataPlayer saveOther = ProfileHost.copy();
		saveOther.m_arrayIntPrice[3] = 15;
		saveOther.m_arrayIntLevelProgress = new int[] { 9, 50 };
		AGSWhispersyncClient.SimulateCloudValue("PlayerProfile", xml(saveOther));
		Assert.Equal(9, PlayerProfile.m_arrayIntLevelProgress[0]);
		Assert.Equal(0, PlayerProfile.m_arrayIntPrice[3]);
		AGSSyncableDeveloperString developerString = AGSWhispersyncClient.GetGameData().getDeveloperString("PlayerProfile");
		Assert.False(developerString.inConflict());
		Assert.Contains("<int>9</int>", developerString.getCloudValue());
		Assert.Empty(Engine.Exceptions);
	}
}
