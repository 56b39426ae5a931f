// localisation: labels, help texts and the language button show the strings of the chosen language's column of "locdata".
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalisationTest : GameTest
{
	// a locdata with the columns en, de and pt (row i of language xx reads "xx\n" + i) and the system language,
	// given to the game through Application.dataPath and Application.systemLanguage
	static void withLocdata(string _strSystemLanguage, Action _action)
	{
		// A Guid makes a new directory for each call, so runs don't share files.
		string strAssets = Path.Combine(Path.GetTempPath(), "brabeTia-assets-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(strAssets, "Resources"));
		// A header row, then 200 rows. "\\n" in the source writes a backslash and an n, so row 10
		// reads en\n10;de\n10;pt\n10.
		File.WriteAllLines(Path.Combine(strAssets, "Resources", "locdata.txt"),
			new[] { "en;de;pt" }.Concat(Enumerable.Range(1, 200).Select(i => "en\\n" + i + ";de\\n" + i + ";pt\\n" + i)));
		Environment.SetEnvironmentVariable("BRABETIA_ASSETS", strAssets);
		Environment.SetEnvironmentVariable("BRABETIA_LANGUAGE", _strSystemLanguage);
		try
		{
			_action();
		}
		finally
		{
			// The finally clears both variables and deletes the directory even if the action
			// throws.
			Environment.SetEnvironmentVariable("BRABETIA_ASSETS", null);
			Environment.SetEnvironmentVariable("BRABETIA_LANGUAGE", null);
			Directory.Delete(strAssets, true);
		}
	}

	[Fact]
	public void labelsHelpTextsAndLanguageButtonShowTheChosenColumn()
	{
		withLocdata("Portuguese", () =>
		{
			StartMenuManagerTest.boot();
			Assert.Equal("Portuguese", PlayerProfile.m_strLanguage);
			MenuStringLabel label = Scenes.make<MenuStringLabel>("Yes", l =>
			{
				l.gameObject.AddComponent<UILabel>();
				l.m_eLocaString = MenuStringLabel.LocaString.Yes;
			});
			// The label keeps the backslash and n as written and shows row 10 of the pt column.
			Assert.Equal("pt\\n10", label.GetComponent<UILabel>().text);
			HelptextSelector helptext = Scenes.make<HelptextSelector>("Help", h =>
			{
				h.gameObject.AddComponent<TextMesh>();
				h.m_helpText = MenuStrings.enumHelptexts.strFly;
			});
			Engine.Frame();
			// The help text shows a real newline where the file has \n, here in row 131.
			Assert.Equal("pt" + Environment.NewLine + "131", helptext.GetComponent<TextMesh>().text);

			LanguageButton button = Scenes.make<LanguageButton>("Language", b =>
			{
				b.m_uiSprite = b.gameObject.AddComponent<UISprite>();
				b.m_uiButton = b.gameObject.AddComponent<UIButton>();
				b.m_uiButton.onClick.Add(new EventDelegate(b, "switchLanguage"));
				b.m_arSpriteLanguages = new[] { "en", "de", "es", "fr", "it", "pt", "ru", "ja" };
			});
			Assert.Equal("pt", button.m_uiSprite.spriteName);
			// Starting from pt at index 5 of eight sprites, four clicks give index (5 + 4) mod 8 =
			// 1, which is de.
			for (int i = 0; i < 4; ++i)
				UICamera.Notify(button.gameObject, "OnClick", null);
			Assert.Equal("de", button.m_uiSprite.spriteName);
			Assert.Equal("German", PlayerProfile.m_strLanguage);
			Assert.Equal("de\\n10", label.GetComponent<UILabel>().text);
			Engine.Frame();
			// After a frame the saved profile holds the new language.
			Assert.Equal("German", SaveLoad.Load<SaveDataPlayer>("PlayerProfile").m_strLanguage);
			Assert.Empty(Engine.Exceptions);
		});
	}

	[Fact]
	public void languageNamesChooseTheirColumnElseTheFirst()
	{
		withLocdata("Portuguese", () =>
		{
			PlayerProfile.reset();
			MenuStrings.bReadLocalizedStrings(PlayerProfile.m_strLanguage);
			Assert.Equal("pt\\n10", MenuStrings.strYes);
			// "None" keeps the column and stored language from before. strWebsiteURL comes from
			// row 1.
			MenuStrings.bReadLocalizedStrings("None");
			Assert.Equal("pt\\n1", MenuStrings.strWebsiteURL);
			Assert.Equal("Portuguese", PlayerProfile.m_strLanguage);
			// Languages without a column read the first column (en), yet the profile stores the
			// name as given.
			foreach (string strLanguage in new[] { "Russian", "Japanese", "Klingon" })
			{
				MenuStrings.bReadLocalizedStrings(strLanguage);
				Assert.Equal("en\\n10", MenuStrings.strYes);
				Assert.Equal(strLanguage, PlayerProfile.m_strLanguage);
			}
		});
	}
}
