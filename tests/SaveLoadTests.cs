/*
 * Saves PlayData to the file, checks that its field names are not stored as plain text, then
 * reloads it through Forget. A missing file gives default data.
 */
using System.IO;
using Xunit;

public class SaveLoadTests : GameTest
{
	[Fact]
	public void PlayDataSavedEncryptedAndReadBack()
	{
		PersonalData.playData.freePantama = 42;
		PersonalData.myOwnCharacterListUpdate(22);
		PersonalData.Instance.CharacterSelect(22);
		SaveLoad.Save(PersonalData.playData);
		Assert.DoesNotContain("freePantama", File.ReadAllText(SaveLoad.FilePath));

		Forget();
		Assert.Equal(42, PersonalData.playData.freePantama);
		Assert.Equal(new[] { 1, 22 }, PersonalData.playData.myOwnCharacterList);
		Assert.Equal(22, PersonalData.playData.selectedCharacter);
	}

	[Fact]
	public void NoFileGivesFreshData()
	{
		var data = SaveLoad.Load();
		Assert.Equal(0, data.freePantama);
		// Load's own default holds no characters, so the starting character 1 seen in
		// PersonalData's tests does not come from Load.
		Assert.Empty(data.myOwnCharacterList);
	}
}
