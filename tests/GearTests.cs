/*
 * Checks buying and equipping gear from the clothes and equip screens. A first select opens an
 * item's buy dialog, GameManager.successBuy confirms it and UpdateTab refreshes the tab. A second
 * select followed by the set call then wears it. Results are read from GameManager's locks,
 * equipped indexes, private rates and sprites.
 */
using UnityEngine;
using Xunit;

public class GearTests
{
	[Fact]
	public void WeaponsAreLevelLimitedBoughtSavedAndEquipped()
	{
		using (Play p = Play.Saved(1, 2000, 5))
		{
			p.Do("call UIManager.OnClothes\nwait 3\ncall Weapon.OnSelectWeapon m3 3\nshow");
			Assert.DoesNotContain("nonBuyDialog", p.Out());
			p.Do("call Weapon.OnSelectWeapon m2 2\nshow");
			// With 2000 held, m2 at 2500 is 500 short, while m1 at 1000 can be bought.
			Assert.Contains("nonBuyDialog: 2,500 両 / 500 両 足りません", p.Out());
			p.Do("call DialogManager.CloseDialog\ncall Weapon.OnSelectWeapon m1 1\nshow");
			Assert.Contains("buyDialog: 1,000 両", p.Out());
			p.Do("call GameManager.successBuy\ncall GameManager.UpdateTab\ncall Weapon.OnSelectWeapon m1 1\ncall Weapon.OnSetWeapon");
			// 2000 − 1000 for m1 leaves 1000; after Restart the unlock and the equipped weapon are
			// read back from PlayerPrefs.
			Assert.Equal(1000, p.Gm.getCurrencyFree());
			Assert.Equal(1, p.Gm.myMainWeapon);
			Assert.Equal(2, p.Field<int>(p.Gm, "tAddExp"));
			Assert.Equal("mains1", p.Field<SpriteRenderer>(p.Gm.objManager.player, "katana").sprite.name);
			p.Restart();
			Assert.False(p.Gm.mWeaponLocks[1]);
			Assert.Equal(1, p.Gm.myMainWeapon);
		}
	}

	[Fact]
	public void AccessoryBoughtAndWornRaisesMoneyRate()
	{
		using (Play p = Play.Saved(1, 1500, 3))
		{
			p.Do("call UIManager.OnClothes\nwait 3\ncall TabManager.OnAccessory\nwait 0.5\ncall Accessory.OnSelectAccessory a5 5\nshow");
			// Accessory 5 opens no price dialog here, so no amount in the currency is shown.
			Assert.DoesNotContain("両", p.Out());
			p.Do("call Accessory.OnSelectAccessory a1 1");
			p.Do("call GameManager.successBuy\ncall GameManager.UpdateTab\ncall Accessory.OnSelectAccessory a1 1\ncall Accessory.OnSetAccessory");
			Assert.False(p.Gm.accessoryLocks[1]);
			Assert.Equal(1, p.Gm.myAccessory);
			// A rate of 6 with accessory 1 worn matches base 5 + 1.
			Assert.Equal(6, p.Field<int>(p.Gm, "tAddMoney"));
		}
	}

	[Fact]
	public void SkillIsLevelLimitedThenEquipped()
	{
		using (Play p = Play.Saved(1, 0, 1))
		{
			p.Do("call UIManager.OnClothes\nwait 3\ncall TabManager.OnSkill\nwait 0.5\ncall Skill.OnSelectSkill k1 1");
			// At level 1 the skill is refused; the same select at level 2 is accepted and saved.
			Assert.Contains("Skill LeveL Limit", p.Out());
		}
		using (Play p = Play.Saved(1, 0, 2))
		{
			p.Do("call UIManager.OnClothes\nwait 3\ncall TabManager.OnSkill\nwait 0.5\ncall Skill.OnSelectSkill k1 1\ncall Skill.OnSetSkill");
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefsMySkill"));
			Assert.True(p.Field<GameObject>(p.Gm, "special").activeSelf);
		}
	}

	[Fact]
	public void DummyTypeBoughtAndSetRaisesMoneyRate()
	{
		using (Play p = Play.Saved(1, 1500, 3))
		{
			p.Do("call UIManager.OnEquip\nwait 3\ncall Equip.OnSelectEquip e1 1\nshow");
			Assert.Contains("buyDialog: 1,000 両", p.Out());
			p.Do("call GameManager.successBuy\ncall GameManager.UpdateTab\ncall Equip.OnSelectEquip e1 1\ncall Equip.OnSetEquip");
			Assert.False(p.Gm.equipLocks[1]);
			Assert.Equal(1, p.Gm.myMokujin);
			Assert.Equal(6, p.Field<int>(p.Gm, "tAddMoney"));
			// Dummy 0 is the scene object named "0"; with type 1 set, its sprite name begins with
			// type2.
			Assert.StartsWith("type2", System.Linq.Enumerable.First(Scene.AllObjects(), g => g.name == "0").GetComponent<SpriteRenderer>().sprite.name);
		}
	}
}
