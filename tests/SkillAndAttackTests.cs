/*
 * Checks special attacks charged by the SP gauge, the transform skill, and the enemy attack
 * started by a consumable item. Saved games supply skill, a full gauge and level. Waits let
 * dummies come out and timed effects finish before state is read.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillAndAttackTests
{
	[Fact]
	public void SpecialAttackKnocksEveryDummyWithFiveTimesBonus()
	{
		using (Play p = Play.Saved(1, 0, 3, "PlayerPrefsMySkill", 1, "PlayerPrefsSPGauge", 1f))
		{
			p.Do("wait 3.5");
			int n = p.Dummies().Length;
			p.Do("call GameManager.SPCutIn\nwait 6");
			string log = p.Out();
			Assert.Contains("[sound] cutInSE", log);
			Assert.Contains("COMBO : " + n, log);
			Assert.True(p.Gm.spGauge < 1f);
			// Each knock pays 5 and the chain pays level 3 * 5 * n, times 5 after the cut-in.
			Assert.Equal(5 * n + 3 * 5 * n * 5, p.Gm.getCurrencyFree());
		}
	}

	[Fact]
	public void SpecialMoveCutOffByEquipTabPlaysWhenItCloses()
	{
		using (Play p = Play.Saved(1, 0, 3, "PlayerPrefsMySkill", 1, "PlayerPrefsSPGauge", 1f, "PlayerPrefsMokujinTuto", 1))
		{
			// The equip screen cuts off the cut-in; closing it lets the fire move play and knock
			// every dummy.
			p.Do("wait 3.5\ncall UIManager.OnEquip\ncall GameManager.SPCutIn\nwait 4\ncall UIManager.RightUIClose\nwait 5");
			Assert.Contains("[sound] katonSE", p.Out());
			Assert.Empty(p.Dummies());
			Assert.False(p.Gm.objManager.OnMoveCheck());
		}
	}

	[Fact]
	public void HengeTransformsAndUnlocksItsBookEntry()
	{
		// Seeds are tried in turn until the transform comes out non-zero; Random.InitState after
		// Saved replaces its seed of 1.
		for (int seed = 1; ; seed++)
		{
			using (Play p = Play.Saved(1, 0, 3, "PlayerPrefsMySkill", 2, "PlayerPrefsSPGauge", 1f))
			{
				Random.InitState(seed);
				p.Do("call GameManager.SPCutIn");
				Assert.Equal(p.Gm.myHenge, PlayerPrefs.GetInt("PlayerPrefsMyHenge"));
				if (p.Gm.myHenge == 0) continue;
				// Transforms 1 to 5 unlock book entries 5 to 9 and use heads henge_heads0 to
				// henge_heads4.
				Assert.False(p.Gm.bookLocks[new[] { 0, 5, 6, 7, 8, 9 }[p.Gm.myHenge]]);
				Assert.Equal("henge_heads" + (p.Gm.myHenge - 1), p.Field<SpriteRenderer>(p.Gm.objManager.player, "head").sprite.name);
				return;
			}
		}
	}

	[Fact]
	public void ItemStartsEnemyAttackAndIsRefusedWhileItRuns()
	{
		using (Play p = Play.Saved(1, 0, 1, "PlayerPrefsConsumeItem", 2))
		{
			p.Do("call GameManager.useConsumeItem\nwait 5");
			Assert.Equal(1, p.Gm.consumeItem);
			Assert.Contains("StartEnemyAttack", p.Out());
			// All six objects named 5 to 10 are out while the attack runs.
			Assert.Equal(6, Enumerable.Range(5, 6).Count(i => Scene.AllObjects().First(g => g.name == i.ToString()).activeSelf));
			p.Do("call GameManager.useConsumeItem\nshow");
			Assert.Equal(1, p.Gm.consumeItem);
			Assert.Contains("itemStopDialog", p.Out());
			// After 16 seconds the attack is over, all six are gone and the count starts again.
			p.Do("wait 16");
			Assert.False(p.Gm.objManager.enemyAttackFlag);
			Assert.Equal(0, Enumerable.Range(5, 6).Count(i => Scene.AllObjects().First(g => g.name == i.ToString()).activeSelf));
			Assert.Contains("CountStart", p.Out());
		}
	}

	[Fact]
	public void OutbreakDueDuringRaceLeavesEnemyAttackForLater()
	{
		using (Play p = Play.Saved(1, 1000, 3, "PlayerPrefsRaceTuto", 1, "PlayerPrefsConsumeItem", 1))
		{
			p.Do("call UIManager.OnShowRace\ncall GameManager.useConsumeItem\ncall UIManager.OnShowFrog\ncall UIManager.OnCloseFrog\nwait 4");
			// While the race screen is open, the due attack does not start; it starts after
			// leaving the race and shop screens.
			Assert.DoesNotContain("StartEnemyAttack", p.Out());
			p.Do("call UIManager.OnHideRace\ncall UIManager.OnShop\ncall UIManager.LeftUIClose\nwait 10");
			Assert.Contains("StartEnemyAttack", p.Out());
		}
	}
}
