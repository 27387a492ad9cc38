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
		using (Play p = Play.Saved(story: 3, money: 12345, level: 4))
		{
			p.Do("show");
			string shown = p.Out();
			Assert.Contains("LvLabel: 4", shown);
			Assert.Contains("cFreeLabel: 12,345", shown);
			Assert.False(p.Gm.stManager.gameObject.activeSelf);
		}
	}
}
