/*
 * Drives debt repayment through the frog screen's RepayManager and checks what each payment does
 * to debt, money and story. Each test starts from a saved game through Play.Saved and feeds
 * command scripts to Play.Do. It then reads GameManager state or the printed output. Chapter is
 * the shared script that steps a chapter's title and three talks through to a show.
 */
using UnityEngine;
using Xunit;

public class DebtTests
{
	/// <summary>
	/// The waits give each talk time to finish before the next NextTalk is sent.
	/// </summary>
	private const string Chapter = "call StoryManager.hideStoryTitle\nwait 1\ncall StoryManager.NextTalk\nwait 1\ncall StoryManager.NextTalk\nwait 1\ncall StoryManager.NextTalk\nwait 2.5\nshow";

	[Fact]
	public void RepayIsCappedPartPaysAndFullPaymentPlaysNextChapterThenSalary()
	{
		using (Play p = Play.Saved(1, 60000, 1))
		{
			p.Do("call UIManager.OnShowFrog\nwait 0.5\ncall DialogManager.CloseDialog\ntype RepayManager 99999");
			// Typing more than is due leaves the input at 10000, the amount due in chapter 1 here.
			Assert.Equal("10000", p.Field<UIInput>(p.Gm.uiManager.GetComponentIn<RepayManager>(), "input").value);
			p.Do("type RepayManager 4000\ncall RepayManager.OnSubmit");
			Assert.Equal(100000000 - 4000, p.Gm.getDebt());
			Assert.Equal(6000, p.Gm.getNextRepay());
			// 4000 + 6000 pays the 10000 due, so the story moves to chapter 2 and money goes from
			// 60000 to 60000 − 10000 = 50000.
			p.Do("type RepayManager 6000\ncall RepayManager.OnSubmit\nwait 0.5");
			Assert.Equal(2, p.Gm.storyNum);
			Assert.Equal(100000000 - 10000, p.Gm.getDebt());
			Assert.Equal(50000, p.Gm.getCurrencyFree());
			p.Do(Chapter);
			Assert.Contains("plusDialog: +3,000 両", p.Out());
			p.Do("call GameManager.HanzoSalaryConfirm");
			Assert.Equal(53000, p.Gm.getCurrencyFree());
		}
	}

	[Fact]
	public void ChapterEightKeepsOrSellsHanzo()
	{
		foreach (bool keep in new[] { true, false })
		{
			using (Play p = Play.Saved(8, 30000000, 1))
			{
				p.Do("call UIManager.OnShowFrog\nwait 0.5\ntype RepayManager 30000000\ncall RepayManager.OnSubmit\nwait 0.5");
				p.Do("call StoryManager.hideStoryTitle\nwait 1\ncall StoryManager.NextTalk\nwait 4\ncall StoryManager.NextTalk\nwait 1");
				p.Do((keep ? "call StoryManager.GetHanzo" : "call StoryManager.SellHanzo") + "\nwait 1\ncall StoryManager.NextTalk\nwait 1\ncall StoryManager.NextTalk\nwait 2.5\nshow");
				// Keeping Hanzo pays 2,000,000 and unlocks accessory 5; selling pays 14,000,000
				// and leaves it locked, with a money rate of 10 either way.
				Assert.Contains(keep ? "plusDialog: +2,000,000 両" : "plusDialog: +14,000,000 両", p.Out());
				Assert.Equal(!keep, p.Gm.accessoryLocks[5]);
				Assert.Equal(10, p.Field<int>(p.Gm, "tAddMoney"));
			}
		}
	}

	[Fact]
	public void ChapterNinePlaysEndingThenClearModeTakesOfferingsForRanking()
	{
		using (Play p = Play.Saved(9, 50000000, 1, "PlayerPrefsDebt", 49940000))
		{
			// Money of 50,000,000 less the 49,940,000 repaid leaves 60000, and the 3000 offering
			// below brings it to 57000.
			p.Do("call UIManager.OnShowFrog\nwait 0.5\ntype RepayManager 49940000\ncall RepayManager.OnSubmit\nwait 0.5\n" + Chapter + "\nwait 2\nshow");
			Assert.Contains("endDialog", p.Out());
			Assert.Equal(0, p.Gm.getDebt());
			p.Do("call GameManager.EndingEnd\ncall DialogManager.CloseDialog\ncall UIManager.OnShowFrog\nwait 0.5\nshow");
			Assert.Contains("お金を奉納", p.Out());
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefsClear"));
			p.Do("type RepayManager 99999999\ntype RepayManager 3000\ncall RepayManager.OnSubmit\ncall GameManager.ShowRanking");
			Assert.Contains("[ranking] saveRanking: 3000", p.Out());
			Assert.Equal(3000, PlayerPrefs.GetInt("PlayerPrefsNowSave"));
			Assert.Equal(60000 - 3000, p.Gm.getCurrencyFree());
			p.Restart();
			Assert.True(p.Gm.clearFlag);
		}
	}
}
