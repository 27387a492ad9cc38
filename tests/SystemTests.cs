/*
 * Checks systems around play: rewarded and interstitial ads, music and sound, saving on pause and
 * quit, and small scene components. RuleTests adds the level-up and money-rate rules, read back
 * from GameManager after one call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SystemTests
{
	[Fact]
	public void RewardHanzoPaysThroughMoneyDialogAndInterstitialsShowOnTabs()
	{
		using (Play p = Play.Saved(1, 100, 1))
		{
			p.Do("call UIManager.OnShowAdHanzo\ncall GameManager.ShowUnityAdsMoney\nshow");
			string log = p.Out();
			Assert.Contains("[ads] video ad played", log);
			Assert.Contains("moneyDialog: +3,000 両", log);
			Assert.False(p.Field<GameObject>(p.Gm.uiManager, "adHanzo").activeSelf);
			p.Do("call DialogManager.OnMoneyGet");
			// The 3000 reward is added only once the money dialog is taken: 100 + 3000 = 3100.
			Assert.Equal(3100, p.Gm.getCurrencyFree());
			// Sixty left-tab calls are enough for at least one interstitial to show.
			p.Do(string.Concat(Enumerable.Repeat("call GameManager.ShowAdLeftTab\n", 60)));
			Assert.Contains("[nend] interstitial shown", p.Out());
		}
	}

	[Fact]
	public void MusicFollowsTheScreenAndEffectsPlay()
	{
		using (Play p = Play.Saved())
		{
			p.Do("call UIManager.OnShop\ncall UIManager.LeftUIClose\ncall GameManager.CheerSE");
			string log = p.Out();
			Assert.Contains("[music] bgm_menu", log);
			Assert.Contains("[music] bgm_home", log);
			Assert.Contains("[sound] cheerSE", log);
		}
	}

	[Fact]
	public void PauseAndQuitSaveExpMoneyAndGauge()
	{
		using (Play p = Play.Saved(1, 0, 1, "PlayerPrefsMySkill", 1))
		{
			p.Gm.spGaugeUP();
			p.Gm.spGaugeUP();
			p.Do("pause");
			// Each spGaugeUP gives 1 exp, 5 money and 0.05 gauge; pause saves the first two, and
			// the quit inside Restart saves the third.
			Assert.Equal(2, PlayerPrefs.GetInt("PlayerPrefsExp"));
			Assert.Equal(10, PlayerPrefs.GetInt("PlayerPrefsCurrency_free"));
			p.Gm.spGaugeUP();
			p.Restart();
			Assert.Equal(3, p.Gm.myExp);
			Assert.Equal(15, p.Gm.getCurrencyFree());
			Assert.Equal(0.15f, p.Gm.spGauge, 3);
			p.Do("call GameManager.OpenURL");
			Assert.Contains("[browser] open market://details?id=example.ninja", p.Out());
		}
	}

	[Fact]
	public void SmallComponentsRun()
	{
		using (Play p = Play.Saved(1, 20000, 2))
		{
			Assert.True(File.Exists(Path.Combine(p.Dir, "screenshot.png")));
			Assert.Equal("UI", Scene.AllObjects().First(g => g.name == "Frame").GetComponent<SpriteRenderer>().sortingLayerName);
			p.Do("call UIManager.OnShowRace\nwait 1\ncall Confettis.EmitConfettis\ncall RaceSE.count1\nwait 7");
			Assert.Contains("[sound] countSE1", p.Out());
			Assert.Equal(200, Scene.AllObjects().Where(g => g.name.StartsWith("particles")).Sum(g => g.GetComponent<ParticleSystem>().particleCount));
			Transform bg1 = p.Field<Transform>(p.Gm.uiManager.GetComponentIn<BacksScroll>(), "bg1");
			Assert.InRange(bg1.position.x, 0f, 4f);
			// The background moves 2 units a second and wraps at 4: at 9.5 seconds, x is 19 mod 4
			// = 3.
			Assert.Equal(Mathf.Repeat(Time.time * 2f, 4f), bg1.position.x, 1);
		}
	}
}

public class RuleTests
{
	[Fact]
	public void FromLevelTenTheNeedIsLevelTimesFifteen()
	{
		using (Play p = Play.Saved(1, 0, 10, "PlayerPrefsExp", 149))
		{
			p.Gm.spGaugeUP();
			// 149 + 1 reaches 10 × 15 = 150, so level 11 starts at 0 exp.
			Assert.Equal(11, p.Gm.myLevel);
			Assert.Equal(0, p.Gm.myExp);
		}
	}

	[Fact]
	public void MoneyRateDoublesFromChapterEight()
	{
		// Base 5, accessory 2 and dummy type 1 give 8, doubled to 16 in chapter 8.
		using (Play p = Play.Saved(8, 0, 1, "PlayerPrefsMyAccessory", 2, "PlayerPrefsMyMokujin", 1))
			Assert.Equal((5 + 2 + 1) * 2, p.Field<int>(p.Gm, "tAddMoney"));
	}
}
