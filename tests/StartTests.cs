/*
 * Checks start-up: a new save plays the prologue, and a saved game opens on home with level,
 * money, story, locks, items and sound restored.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewSavePlaysPrologueAndSavedGameLoadsHome()
	{
		using (Play p = new Play())
		{
			p.Do("wait 1");
			Assert.Contains("END : PROLOGUE", p.Out());
			Assert.True(p.Gm.stManager.gameObject.activeSelf);
		}
		using (Play p = Play.Saved(3, 12345, 4, "PlayerPrefsConsumeItem", 4, "PlayerPrefsSE", 0, "PlayerPrefsMainWeapon", "False|False|True|True|True|True|True"))
		{
			p.Do("show");
			string shown = p.Out();
			Assert.Contains("LvLabel: 4", shown);
			Assert.Contains("cFreeLabel: 12,345", shown);
			Assert.False(p.Gm.stManager.gameObject.activeSelf);
			Assert.Equal(3, p.Gm.storyNum);
			Assert.False(p.Gm.mWeaponLocks[1]);
			Assert.True(p.Gm.mWeaponLocks[2]);
			Assert.Equal(4, p.Gm.consumeItem);
			Assert.False(p.Gm.seFlag);
		}
	}
}
