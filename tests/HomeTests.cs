/*
 * Plays from the home screen: a fresh start through prologue and tutorial, and a saved game where
 * dummies are knocked by a tap and then a swipe.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests
{
	/// <summary>
	/// swipe 0 sends a swipe over dummy 0, and the long waits let timed steps such as the enemy
	/// attack play out before the next talk.
	/// </summary>
	private const string Tutorial = @"
wait 1
call StoryManager.hideStoryTitle
wait 1
call StoryManager.NextTalk
wait 1.5
call StoryManager.NextTalk
wait 1
call StoryManager.NextTalk
wait 1.5
call StoryManager.NextTalk
wait 2
swipe 0
wait 4
call StoryManager.NextTalk
wait 20
call StoryManager.NextTalk
wait 1
call StoryManager.NextTalk
wait 1";

	[Fact]
	public void PrologueAndTutorialEndInStoryOne()
	{
		using (Play p = new Play())
		{
			p.Do(Tutorial);
			string log = p.Out();
			Assert.Contains("DEBT : 100000000", log);
			Assert.Contains("StartEnemyAttack", log);
			Assert.Contains("Tutorial Talk End", log);
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefsStory"));
			Assert.False(p.Gm.stManager.gameObject.activeSelf);
			Assert.Contains("startDialog: startDialog", p.Do("show").Out());
		}
	}

	[Fact]
	public void KnocksPayExpMoneyComboAndLevelUp()
	{
		using (Play p = Play.Saved(1, 0, 1, "PlayerPrefsExp", 8))
		{
			p.Do("wait 3.5");
			int[] active = p.Dummies();
			Assert.True(active.Length >= 2);
			p.Do("tap " + active[0] + "\nwait 2.5\nswipe " + string.Join(" ", active.Skip(1)) + "\nwait 12");
			string log = p.Out();
			Assert.True(log.Contains("[sound] lvupSE"), log);
			Assert.Equal(2, p.Gm.myLevel);
			// Each knock pays 5; a chain of n pays level * 5 * n: the tap at level 1, the swipe at level 2.
			Assert.True(log.Contains("COMBO : " + (active.Length - 1)), log);
			int knocks = active.Length;
			// For example, with three dummies out: 5 × 3 + 5 + 2 × 5 × 2 = 40.
			Assert.Equal(5 * knocks + 1 * 5 * 1 + 2 * 5 * (knocks - 1), p.Gm.getCurrencyFree());
		}
	}
}
