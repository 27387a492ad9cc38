/*
 * Checks the race screen: betting limits, a full race with its payout, and the winnings label set
 * by UIManager.ShowResult.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void BetIsCappedThenRaceRunsAndPaysOnClose()
	{
		using (Play p = Play.Saved(1, 20000, 2))
		{
			p.Do("call UIManager.OnShowRace\nwait 1.5\nshow");
			string shown = p.Out();
			Assert.Contains("tRaceDialog", shown);
			Assert.Contains("label1: x ", shown);
			Assert.False(p.Gm.bookLocks[4]);
			p.Do("call DialogManager.CloseDialog\ncall UIManager.selectChara 1\ncall UIManager.OnCharaDetail\nshow");
			Assert.Contains("rDetailDialog: 力の強い忍者", p.Out());
			p.Do("call UIManager.HideCharaDetail\ncall DialogManager.CloseDialog\ntype UIManager 50000\nshow");
			UIInput input = p.Field<UIInput>(p.Gm.uiManager, "input");
			// With 20000 held, a bet of 50000 is cut to 10000; a bet of 0 is refused and money is
			// unchanged.
			Assert.Equal("10000", input.value);
			p.Do("type UIManager 0\ncall UIManager.OnSubmit\ncall UIManager.OnSubmit");
			Assert.Equal(20000, p.Gm.getCurrencyFree());
			p.Do("type UIManager 1000\ncall UIManager.OnSubmit\nwait 5\ncall RaceManager.OnStartAnimation\nwait 45");
			string log = p.Out();
			Assert.Contains("OnRaceStart", log);
			Assert.Contains("End Number : 1", log);
			Assert.Equal(19000, p.Gm.getCurrencyFree());
			p.Do("call RaceManager.ShowResult\nshow");
			Assert.Contains("[nend] icon shown", p.Out());
			float rate = p.Field<float[]>(p.Gm.uiManager, "myRates")[1];
			bool won = p.Field<UILabel>(p.Gm.uiManager, "rankLabel").text == "勝利";
			p.Do("call UIManager.HideResult");
			// Winnings are paid only when the result label reads the win text, at the rate shown
			// for character 1.
			Assert.Equal(19000 + (won ? Mathf.RoundToInt(1000 * rate) : 0), p.Gm.getCurrencyFree());
		}
	}

	[Fact]
	public void WinPaysBetTimesShownRateRoundedUp()
	{
		using (Play p = Play.Saved(1, 0, 2))
		{
			UIManager ui = p.Gm.uiManager;
			// Each row gives the bet, the rate × 10 and the expected label: 25 × 2.4 = 60, 15000 ×
			// 4.3 = 64500, and 101 × 1.5 = 151.5, shown as 152.
			foreach (int[] c in new[] { new[] { 25, 24, 60 }, new[] { 15000, 43, 64500 }, new[] { 101, 15, 152 } })
			{
				Scene.Set(ui, "bet", c[0]);
				p.Field<float[]>(ui, "myRates")[0] = c[1] / 10f;
				ui.ShowResult(1, new[] { 0, 1, 2, 3 });
				Assert.Equal(c[2].ToString(), p.Field<UILabel>(ui, "winningsLabel").text);
			}
		}
	}
}
