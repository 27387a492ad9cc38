/*
 * Checks the left-hand menus: shop pages and in-app billing, the book of characters, and settings.
 * Purchases fail until MarkPaidForTest marks the product as paid. Private fields are read through
 * Play.Field on the screen component found by Lookup.GetComponentIn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ShopPagesCountAndUnpaidBilling()
	{
		using (Play p = Play.Saved(1, 0, 1, "PlayerPrefsConsumeItem", 2))
		{
			p.Do("call UIManager.OnShop\nwait 0.5\ncall Shop.OnRight\nshow");
			Assert.Contains("count: 2", p.Out());
			Assert.True(p.Field<GameObject>(p.Gm.uiManager.GetComponentIn<Shop>(), "arrowL").activeSelf);
			// Called directly, GameManager's buy handlers leave the count at 2 and item 2 not
			// granted.
			p.Do("call PurcharseManager.BuyItem1\ncall PurcharseManager.BuyNonConsume2\ncall PurcharseManager.Restore\ncall GameManager.BuyConsumeItem1\ncall GameManager.InitBuyNonConsumeItem2");
			string log = p.Out();
			Assert.Contains("ninzeni_charge06 purchase Failed", log);
			Assert.Contains("nothing to restore", log);
			Assert.Equal(2, p.Gm.consumeItem);
			Assert.False(p.Gm.nonConsumeItem2);
			UM_InAppPurchaseManager.MarkPaidForTest("ninzeni_charge06");
			UM_InAppPurchaseManager.MarkPaidForTest("ninzeni_nonconsume2");
			p.Do("call PurcharseManager.BuyItem1\ncall PurcharseManager.BuyNonConsume2");
			// Once paid, item 1 adds 6 to the count of 2, giving 8.
			Assert.Equal(8, p.Gm.consumeItem);
			Assert.Equal(10, p.Field<int>(p.Gm, "tAddMoney"));
		}
	}

	[Fact]
	public void BookShowsUnlockedEntriesAndOpensOnlyThoseDetails()
	{
		using (Play p = Play.Saved())
		{
			p.Do("call UIManager.OnBook\nwait 0.5\ncall Book.OnSelect 5\nwait 1");
			UISprite[] sprites = p.Field<UISprite[]>(p.Gm.uiManager.GetComponentIn<Book>(), "charaSP");
			Assert.Equal("zukan_dialog_chara01", sprites[1].spriteName);
			// Entry 5 is still locked, so its sprite stays empty and selecting it starts no story.
			Assert.Equal("", sprites[5].spriteName);
			Assert.False(p.Gm.stManager.gameObject.activeSelf);
			p.Do("call Book.OnSelect 1\nwait 1\nshow");
			Assert.Contains("detailName: ハンゾウ", p.Out());
		}
	}

	[Fact]
	public void SettingsSoundPushAndTenTaps()
	{
		using (Play p = Play.Saved(1, 0, 1))
		{
			p.Do("call UIManager.OnSetting\nwait 0.5\ncall Setting.soundOFF\ncall UIManager.OnCredit\ncall UIManager.OnSettingBack\ncall GameManager.PUSH_ONOFF");
			Assert.Equal(0, PlayerPrefs.GetInt("PlayerPrefsBgm", 1));
			Assert.Equal(0, PlayerPrefs.GetInt("PlayerPrefsPush", 1));
			Assert.Equal(0f, NGUITools.soundVolume);
			p.Out();
			p.Do(string.Concat(Enumerable.Repeat("call Setting.tap\n", 20)) + "call UIManager.LeftUIClose");
			// Twenty taps leave the item count at 3, and with music off, closing the menu plays no
			// track.
			Assert.Equal(3, p.Gm.consumeItem);
			Assert.DoesNotContain("[music]", p.Out());
			p.Restart();
			Assert.False(p.Gm.bgmFlag);
		}
	}
}

public static class Lookup
{
	/// <summary>
	/// Ignores its receiver and returns the first T on any scene object; Enumerable.First throws if
	/// none has one.
	/// </summary>
	public static T GetComponentIn<T>(this Component any) where T : Component
	{
		return Scene.AllObjects().Select(g => g.GetComponent<T>()).First(c => c != null);
	}
}
