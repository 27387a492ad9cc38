/*
 * Keeps one scene-wide store of player progress: level, experience, currency, debt and repayments,
 * equipment choices, unlock flags and bought items. Awake loads all of it from PlayerPrefs, and
 * Start then builds the UI, audio and per-hit reward rates from that state, so Start relies on
 * Awake having run first. Gameplay calls spGaugeUP on each hit and the combo and effect methods
 * for bonuses, and these feed the currency that shop purchases and debt repayments spend. Repaying
 * enough advances the story, and delayed dialogs pay a salary. The other methods handle ads,
 * background music and sound effects, analytics events and ranking submission.
 */
using UnityEngine;
using System;
 
using System.Xml.Serialization;
 
using DG.Tweening;
using UnityEngine.Advertisements;
using Kayac.Lobi.SDK;
using NendUnityPlugin.AD;

/// <summary>
/// A singleton hub that the dialog, object, UI, story, tab and shop managers use for shared player
/// state, persisted field by field under "PlayerPrefs…" keys.
/// </summary>
public class GameManager : SingletonMonoBehaviourFast<GameManager> {
	/// <summary>
	/// When set in the inspector, Awake deletes every PlayerPrefs key before loading, so the game
	/// starts from the defaults in GetPlayerPrefs.
	/// </summary>
	[SerializeField]
	private bool dResetFlag;

	[SerializeField]
	private bool skipTutorialFlag;

	[SerializeField]
	private bool adFlag;

	[SerializeField]
	private string URL_ANDROID;

	[SerializeField]
	private string URL_IOS;

	[SerializeField]
	private string UNITYADS_ANDROID;

	[SerializeField]
	private string UNITYADS_IOS;

	public bool bgmFlag;

	public bool seFlag;

	public bool pushFlag;

	public bool clearFlag;

	[SerializeField]
	private PlayAudio playAudio = PlayAudio.stop;

	[SerializeField]
	private AudioSource audioBGM;

	[SerializeField]
	private AudioSource audioSE;

	[SerializeField]
	private AudioClip[] aClipBGM;

	[SerializeField]
	private AudioClip slash1SE;

	[SerializeField]
	private AudioClip slash2SE;

	[SerializeField]
	private AudioClip slash3SE;

	[SerializeField]
	private AudioClip subWeaponSE;

	[SerializeField]
	private AudioClip katonSE;

	[SerializeField]
	private AudioClip oirokeSE;

	[SerializeField]
	private AudioClip impactSE;

	[SerializeField]
	private AudioClip feverInSE;

	[SerializeField]
	private AudioClip telepoSE;

	[SerializeField]
	private AudioClip smokeSE;

	[SerializeField]
	private AudioClip countSE1;

	[SerializeField]
	private AudioClip countSE2;

	[SerializeField]
	private AudioClip countSE3;

	[SerializeField]
	private AudioClip raceStartSE;

	[SerializeField]
	private AudioClip raceFinishSE;

	[SerializeField]
	private AudioClip cheerSE;

	[SerializeField]
	private AudioClip lvupSE;

	[SerializeField]
	private AudioClip cutInSE;

	[SerializeField]
	private AudioClip[] attackSE;

	/// <summary>
	/// Y_T, Y_B, X_L and X_R are world-space edges taken in Start from the anchors under
	/// Camera/UIPanel, and they are only valid after Start has run.
	/// </summary>
	public float Y_T;

	public float Y_B;

	public float X_L;

	public float X_R;

	/// <summary>
	/// Length of the diagonal from the top-left to the bottom-right of those edges.
	/// </summary>
	public float maxDistance;

	public Vector3 changePosi;

	public int storyNum;

	public int myLevel;

	public int myExp;

	public int myMainWeapon;

	public int mySubWeapon;

	public int myAccessory;

	public int hanzoAccessory;

	public int myMokujin;

	public int myHenge;

	public int mySkill;

	public int skillNum;

	/// <summary>
	/// Price, bonus and lock arrays run parallel by index: main weapons 7 entries, sub weapons 6,
	/// accessories 6, mokujin/equip 5. Index 0 costs nothing, gives no bonus and is always unlocked
	/// on load.
	/// </summary>
	[SerializeField]
	private int[] mWeaponPrice = new int[7] { 0, 1000, 2500, 6800, 9500, 12500, 50000 };

	[SerializeField]
	private int[] sWeaponPrice = new int[6] { 0, 800, 2400, 3800, 6400, 12000 };

	[SerializeField]
	private int[] accessoryPrice = new int[6] { 0, 1000, 7500, 12800, 50000, 1000000 };

	[SerializeField]
	private int[] mokujinPrice = new int[5] { 0, 1000, 20000, 35000, 150000 };

	[SerializeField]
	private int[] mWeaponBonus = new int[7] { 0, 1, 2, 3, 4, 5, 6 };

	[SerializeField]
	private int[] sWeaponBonus = new int[6] { 0, 1, 2, 3, 4, 5 };

	/// <summary>
	/// Accessory 5 gives a bonus of 10 rather than following the 0–4 step, and ShowDelayPlusDialog2
	/// can unlock that index without a purchase.
	/// </summary>
	[SerializeField]
	private int[] accessoryBonus = new int[6] { 0, 1, 2, 3, 4, 10 };

	[SerializeField]
	private int[] mokujinBonus = new int[5] { 0, 1, 2, 3, 5 };

	/// <summary>
	/// Spendable balance. Only addCurrencyFreeSave writes it to PlayerPrefs at once; the other add
	/// methods leave the save to SetTimeStamp on pause or quit.
	/// </summary>
	[SerializeField]
	private int currency_free;

	/// <summary>
	/// Remaining debt, which defaults to 100000000 on first load and is lowered by repayments and
	/// story advances through addDebt.
	/// </summary>
	private int debt;

	/// <summary>
	/// Amount repaid toward the current story threshold. getNextRepay subtracts it, and
	/// NextStoryStart resets it to 0.
	/// </summary>
	private int nowRepay;

	/// <summary>
	/// Total saved, which SendRanking submits as the ranking score.
	/// </summary>
	public int nowSave;

	public int consumeItem;

	public bool nonConsumeItem1;

	public bool nonConsumeItem2;

	public bool nonConsumeItem3;

	public bool nonConsumeItem4;

	public bool[] mWeaponLocks;

	public bool[] sWeaponLocks;

	public bool[] accessoryLocks;

	public bool[] equipLocks;

	public bool[] bookLocks;

	/// <summary>
	/// Set by a type-1 cut-in and consumed by the next addComboBonusCurrencyFree, which multiplies
	/// that one bonus by 5.
	/// </summary>
	[SerializeField]
	private bool spFlag;

	/// <summary>
	/// Special gauge in the range 0 to 1. spGaugeUP fills it and SPCutIn needs exactly 1f, which
	/// the Mathf.Min clamp provides.
	/// </summary>
	public float spGauge;

	/// <summary>
	/// Experience needed per level for levels below 10, indexed by level, so it needs entries up to
	/// index 9.
	/// </summary>
	[SerializeField]
	private float[] exps;

	[SerializeField]
	private UILabel LvLabel;

	[SerializeField]
	private UILabel cFreeLabel;

	[SerializeField]
	private UISprite gaugeSprite;

	[SerializeField]
	private UISprite expBar;

	/// <summary>
	/// nextStoryRepay and hanzoSalary are indexed by storyNum. Past the end of nextStoryRepay,
	/// getNextRepay falls back to the whole debt.
	/// </summary>
	[SerializeField]
	private int[] nextStoryRepay;

	[SerializeField]
	private int[] hanzoSalary;

	[SerializeField]
	private int[] hengeBooks;

	/// <summary>
	/// Derived per-hit rates, recomputed by ChangeAddExp and ChangeAddMoney whenever equipment,
	/// items or story progress change.
	/// </summary>
	[SerializeField]
	private int tAddExp;

	[SerializeField]
	private int tAddMoney;

	[SerializeField]
	private int addHanzoSalary;

	[SerializeField]
	public NendUnityPlugin.AD.NendAdIcon nendIcon;

	/// <summary>
	/// Pending purchase: selectBuyNum, price, tempMainTab and main are set by confirmBuyItem and
	/// read by successBuy, so the two must be called in that order.
	/// </summary>
	[SerializeField]
	private int selectBuyNum;

	[SerializeField]
	private int price;

	[SerializeField]
	private moneyEffect mEffect;

	[SerializeField]
	public DialogManager dManager;

	[SerializeField]
	public ObjectManager objManager;

	[SerializeField]
	public UIManager uiManager;

	[SerializeField]
	public EffectManager eManager;

	[SerializeField]
	private PurcharseManager pManager;

	[SerializeField]
	private DebtManager debtManager;

	[SerializeField]
	private RepayManager repayManager;

	[SerializeField]
	public ComboManager comboManager;

	[SerializeField]
	public StoryManager stManager;

	[SerializeField]
	private TabManager tabManager;

	[SerializeField]
	private Shop shop;

	[SerializeField]
	private TabManager.mainTabs tempMainTab;

	[SerializeField]
	private bool main;

	[SerializeField]
	private GameObject special;

	[SerializeField]
	private TweenScale specialTween;

	[SerializeField]
	private GameObject item1;

	[SerializeField]
	private GameObject item2;

	[SerializeField]
	private GameObject item3;

	/// <summary>
	/// Each value's ordinal indexes aClipBGM in ChangeBGM. stop never indexes the array, so
	/// aClipBGM needs an entry for every value before it.
	/// </summary>
	[Serializable]
	public enum PlayAudio
	{
		home,
		menu,
		fever,
		talk,
		op,
		end,
		bet,
		race,
		stop
	}

	/// <summary>
	/// PlayerPrefs are read here, before any Start runs, so other components see the loaded
	/// progress from their own Start methods.
	/// </summary>
	protected override void Awake()
	{
		Debug.Log("GameManager : Awake");
		if (dResetFlag)
		{
			PlayerPrefs.DeleteAll();
		}
		GetPlayerPrefs();
		if (Advertisement.isSupported)
		{
			Advertisement.Initialize(UNITYADS_ANDROID, false);
		}
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
	}

	private void Start()
	{
		Debug.Log("GameManager : Start");
		// FindChild throws a null reference if any of these anchor paths is renamed or moved.
		Y_T = transform.FindChild("Camera/UIPanel/Top").position.y;
		Y_B = transform.FindChild("Camera/UIPanel/Bottom").position.y;
		X_L = transform.FindChild("Camera/UIPanel/LeftUI").position.x;
		X_R = transform.FindChild("Camera/UIPanel/RightUI").position.x;
		maxDistance = Vector2.Distance(new Vector2(X_L, Y_T), new Vector2(X_R, Y_B));
		// X is fixed at -0.1 while Y and Z are both a third of the bottom edge.
		changePosi = new Vector3(-0.1f, Y_B / 3f, Y_B / 3f);
		audioBGM.mute = !bgmFlag;
		audioSE.mute = !bgmFlag;
		if (bgmFlag)
		{
			NGUITools.soundVolume = 1f;
		}
		else
		{
			NGUITools.soundVolume = 0f;
		}
		// A new save (story 0) plays the prologue unless skipTutorialFlag is set. Otherwise
		// TutorialEnd runs directly, which also moves a story-0 save on to 1.
		if (storyNum == 0 && !skipTutorialFlag)
		{
			TutorialStart();
			ChangeBGM(PlayAudio.op, true);
		}
		else
		{
			TutorialEnd();
			ChangeBGM(PlayAudio.home, true);
		}
		objManager.OnSkillChange();
		if (mySkill != 0)
		{
			special.SetActive(true);
		}
		// Item 4 includes items 1 to 3, so only its handler runs when it is owned. Otherwise each
		// owned item is reapplied on its own, so that its UI and rate multipliers come back after
		// a restart.
		if (nonConsumeItem4)
		{
			BuyNonConsumeItem4();
		}
		else
		{
			if (nonConsumeItem1)
			{
				BuyNonConsumeItem1();
			}
			if (nonConsumeItem2)
			{
				BuyNonConsumeItem2();
			}
			if (nonConsumeItem3)
			{
				BuyNonConsumeItem3();
			}
		}
		if (clearFlag)
		{
			SendRanking();
		}
		// These calls run even with no items owned, so the per-hit rates always match the loaded
		// equipment before play starts.
		ChangeAddExp();
		ChangeAddMoney();
		UpdateStatus();
		shop.UpdateConsumeItemCount();
		NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
		GoogleAnalytics.Client.SendScreenHit("Home Screen");
	}

	public void ShowAdLeftTab()
	{
		Debug.Log("ShowAdLeftTab");
		ShowAdInter(10);
	}

	public void ShowAdRightTab()
	{
		Debug.Log("ShowAdRightTab");
		ShowAdInter(10);
	}

	public void ShowAdResult()
	{
		Debug.Log("ShowAdResult");
		ShowAdInter(10);
	}

	/// <summary>
	/// Never shows during story 0. Random.Range(0,100) returns 0 to 99, so a percent of 10 shows
	/// the interstitial on 10 of 100 possible rolls.
	/// </summary>
	private void ShowAdInter(int percent)
	{
		if (storyNum != 0 && UnityEngine.Random.Range(0, 100) < percent)
		{
			Debug.Log("ShowAdInter : " + percent);
			NendAdInterstitial.Instance.Show();
		}
	}

	public void ShowDebt()
	{
		dManager.ShowDebtSmoke();
		debtManager.gameObject.SetActive(true);
	}

	public void TutorialStart()
	{
		debtManager.gameObject.SetActive(false);
		stManager.gameObject.SetActive(true);
		stManager.OnPrologue();
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("GameProgress");
		GoogleAnalytics.Client.SetEventAction("Tutorial Start");
		GoogleAnalytics.Client.Send();
	}

	/// <summary>
	/// Reached both from the prologue and, in Start, for saves already past it. Only the story-0
	/// case increments and persists storyNum and sends the analytics event, so calling it again
	/// later does not advance the story.
	/// </summary>
	public void TutorialEnd()
	{
		objManager.ObjStart();
		uiManager.ShowUIButtons(false);
		if (storyNum == 0)
		{
			storyNum++;
			PlayerPrefs.SetInt("PlayerPrefsStory", storyNum);
			dManager.OnStartDialog();
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("GameProgress");
			GoogleAnalytics.Client.SetEventAction("Tutorial End");
			GoogleAnalytics.Client.Send();
		}
	}

	/// <summary>
	/// The clear flag is saved with PlayerPrefs.Save right away, and ClearMode switches the tab,
	/// debt and repay managers into their cleared state.
	/// </summary>
	public void EndingEnd()
	{
		uiManager.OnNomalUI();
		ChangeBGM(PlayAudio.home, true);
		clearFlag = true;
		PlayerPrefs.SetInt("PlayerPrefsClear", 1);
		PlayerPrefs.Save();
		ClearMode();
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("GameProgress");
		GoogleAnalytics.Client.SetEventAction("Ending");
		GoogleAnalytics.Client.Send();
	}

	private void ClearMode()
	{
		tabManager.ClearMode();
		debtManager.ClearMode();
		repayManager.ClearMode();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SetTimeStamp();
		}
	}

	/// <summary>
	/// Persists only the values that change many times per hit without being saved on each change.
	/// Nothing is written while storyNum is 0, so progress made during the prologue is not saved
	/// here.
	/// </summary>
	private void SetTimeStamp()
	{
		if (storyNum <= 0)
		{
			return;
		}
		PlayerPrefs.SetInt("PlayerPrefsExp", myExp);
		PlayerPrefs.SetInt("PlayerPrefsCurrency_free", currency_free);
		PlayerPrefs.SetFloat("PlayerPrefsSPGauge", spGauge);
	}

	private void OnApplicationQuit()
	{
		SetTimeStamp();
	}

	/// <summary>
	/// Missing keys fall back to their defaults: level 1, sound and push on, debt 100000000, and
	/// every lock array fully locked at its fixed length.
	/// </summary>
	private void GetPlayerPrefs()
	{
		clearFlag = PlayerPrefs.GetInt("PlayerPrefsClear", 0) == 1;
		storyNum = PlayerPrefs.GetInt("PlayerPrefsStory", 0);
		myLevel = PlayerPrefs.GetInt("PlayerPrefsLevel", 1);
		myExp = PlayerPrefs.GetInt("PlayerPrefsExp", 0);
		myMainWeapon = PlayerPrefs.GetInt("PlayerPrefsMyMainWeapon", 0);
		mySubWeapon = PlayerPrefs.GetInt("PlayerPrefsMySubWeapon", 0);
		myAccessory = PlayerPrefs.GetInt("PlayerPrefsMyAccessory", 0);
		myMokujin = PlayerPrefs.GetInt("PlayerPrefsMyMokujin", 0);
		myHenge = PlayerPrefs.GetInt("PlayerPrefsMyHenge", 0);
		mySkill = PlayerPrefs.GetInt("PlayerPrefsMySkill", 0);
		currency_free = PlayerPrefs.GetInt("PlayerPrefsCurrency_free", 0);
		debt = PlayerPrefs.GetInt("PlayerPrefsDebt", 100000000);
		nowRepay = PlayerPrefs.GetInt("PlayerPrefsNowRepay", 0);
		nowSave = PlayerPrefs.GetInt("PlayerPrefsNowSave", 0);
		consumeItem = PlayerPrefs.GetInt("PlayerPrefsConsumeItem", 0);
		nonConsumeItem1 = PlayerPrefs.GetInt("PlayerPrefsNonConsumeItem1", 0) == 1;
		nonConsumeItem2 = PlayerPrefs.GetInt("PlayerPrefsNonConsumeItem2", 0) == 1;
		nonConsumeItem3 = PlayerPrefs.GetInt("PlayerPrefsNonConsumeItem3", 0) == 1;
		nonConsumeItem4 = PlayerPrefs.GetInt("PlayerPrefsNonConsumeItem4", 0) == 1;
		mWeaponLocks = PlayerPrefsX.GetBoolArray("PlayerPrefsMainWeapon", true, 7);
		sWeaponLocks = PlayerPrefsX.GetBoolArray("PlayerPrefsSubWeapon", true, 6);
		accessoryLocks = PlayerPrefsX.GetBoolArray("PlayerPrefsAccessory", true, 6);
		equipLocks = PlayerPrefsX.GetBoolArray("PlayerPrefsEquip", true, 5);
		// Index 0 of each lock array is forced unlocked after loading, so the default equipment is
		// always usable even if a saved array says otherwise.
		mWeaponLocks[0] = false;
		sWeaponLocks[0] = false;
		accessoryLocks[0] = false;
		equipLocks[0] = false;
		bookLocks = PlayerPrefsX.GetBoolArray("PlayerPrefsBook", true, 11);
		bookLocks[0] = false;
		bookLocks[1] = false;
		spGauge = PlayerPrefs.GetFloat("PlayerPrefsSPGauge", 0f);
		bgmFlag = PlayerPrefs.GetInt("PlayerPrefsBgm", 1) == 1;
		seFlag = PlayerPrefs.GetInt("PlayerPrefsSE", 1) == 1;
		pushFlag = PlayerPrefs.GetInt("PlayerPrefsPush", 1) == 1;
	}

	/// <summary>
	/// Writes the array only on an actual unlock, so repeat calls for an already unlocked entry
	/// cost nothing.
	/// </summary>
	public void OnAnLockBookChara(int num)
	{
		if (bookLocks[num])
		{
			bookLocks[num] = false;
			PlayerPrefsX.SetBoolArray("PlayerPrefsBook", bookLocks);
		}
	}

	/// <summary>
	/// A full bar triggers one level-up per call. levelUP resets experience to 0, so any experience
	/// past the threshold is dropped.
	/// </summary>
	private void addExp()
	{
		myExp += tAddExp;
		float value = getNeedExpPercent();
		expBar.fillAmount = value;
		if (value >= 1f)
		{
			levelUP();
		}
	}

	/// <summary>
	/// From level 10 the threshold is level times 15. For example, level 12 with 90 experience
	/// gives 90 / 180 = 0.5.
	/// </summary>
	private float getNeedExpPercent()
	{
		if (myLevel < 10)
		{
			return myExp / exps[myLevel];
		}
		return myExp / (myLevel * 15f);
	}

	public void levelUP()
	{
		myLevel++;
		myExp = 0;
		PlayerPrefs.SetInt("PlayerPrefsExp", myExp);
		PlayerPrefs.SetInt("PlayerPrefsLevel", myLevel);
		LvLabel.text = myLevel.ToString();
		expBar.fillAmount = getNeedExpPercent();
		LvupSE();
		eManager.LvEffect(objManager.player.transform.position);
	}

	/// <summary>
	/// Compares with the absolute value, so a negative cost is checked by its size.
	/// </summary>
	public bool confirmCurrencyFree(int cost)
	{
		if (currency_free < Mathf.Abs(cost))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Deducts through -use and saves the new balance. A negative amount passes the check by its
	/// size and then adds to the balance.
	/// </summary>
	public bool useCurrencyFree(int use)
	{
		if (currency_free < Mathf.Abs(use))
		{
			return false;
		}
		addCurrencyFreeSave(-use);
		return true;
	}

	private void addCurrencyFreeSave(int add)
	{
		currency_free += add;
		cFreeLabel.text = currency_free.ToString("#,0");
		PlayerPrefs.SetInt("PlayerPrefsCurrency_free", currency_free);
	}

	public void showEnemyKnockEffect(Vector3 vec)
	{
		dManager.ShowMoneyEffect(vec, tAddMoney);
	}

	/// <summary>
	/// Bonus is level × per-hit money × combo. For example, level 3, tAddMoney 6 and combo 4 give
	/// 72, or 360 when a pending special flag applies the ×5 and is cleared.
	/// </summary>
	public void addComboBonusCurrencyFree(int combo)
	{
		int bonus = myLevel * tAddMoney * combo;
		if (spFlag)
		{
			spFlag = false;
			bonus *= 5;
		}
		addEffectCurrencyFree(bonus);
	}

	public void addEffectCurrencyFree(int add)
	{
		mEffect.showEffect(add);
		currency_free += add;
		cFreeLabel.text = currency_free.ToString("#,0");
	}

	public void addCurrencyFree(int add)
	{
		currency_free += add;
		cFreeLabel.text = currency_free.ToString("#,0");
	}

	public int getCurrencyFree()
	{
		return currency_free;
	}

	/// <summary>
	/// Repayment that covers the rest of the current threshold starts the next story, and
	/// NextStoryStart lowers debt by only the remaining amount. Smaller repayments add to nowRepay
	/// and lower the debt by the full amount. In both cases the whole repay amount leaves the
	/// balance.
	/// </summary>
	public void rePaymentCurrencyFree(int repay)
	{
		if (confirmCurrencyFree(repay))
		{
			if (getNextRepay() <= repay)
			{
				Debug.Log("RePay OK Next Story");
				// Called before useCurrencyFree and before storyNum changes, because
				// NextStoryStart reads getNextRepay, which depends on the current storyNum and
				// nowRepay.
				NextStoryStart();
				useCurrencyFree(repay);
			}
			else
			{
				Debug.Log("RePay OK");
				nowRepay += repay;
				addDebt(-repay);
				useCurrencyFree(repay);
			}
			debtManager.setDebtNum();
			PlayerPrefs.SetInt("PlayerPrefsNowRepay", nowRepay);
		}
	}

	public void savingCurrencyFree(int save)
	{
		if (confirmCurrencyFree(save))
		{
			Debug.Log("Save OK");
			nowSave += save;
			useCurrencyFree(save);
			debtManager.setDebtNum();
			PlayerPrefs.SetInt("PlayerPrefsNowSave", nowSave);
			PlayerPrefs.Save();
			SendRanking();
		}
	}

	/// <summary>
	/// Works out the price from the open UI: the equip panel uses mokujin prices and marks the tab
	/// as none. Otherwise the weapon tab picks the main or sub table by the main flag, and the
	/// accessory tab uses accessory prices. The player then gets either a confirm dialog or a
	/// dialog with the shortfall.
	/// </summary>
	public void confirmBuyItem(int num, bool main)
	{
		selectBuyNum = num;
		tempMainTab = tabManager.mTabs;
		this.main = main;
		if (uiManager.rightUI == UIManager.RightUI.equip)
		{
			Debug.Log("RightUI.equip");
			price = mokujinPrice[num];
			tempMainTab = TabManager.mainTabs.none;
		}
		else
		{
			switch (tempMainTab)
			{
			case TabManager.mainTabs.weapon:
				Debug.Log("Tabs Weapon");
				if (main)
				{
					price = mWeaponPrice[num];
				}
				else
				{
					price = sWeaponPrice[num];
				}
				break;
			case TabManager.mainTabs.accessory:
				Debug.Log("Tabs Accessory");
				price = accessoryPrice[num];
				break;
			}
		}
		if (confirmCurrencyFree(price))
		{
			dManager.OnBuyDialog(price);
		}
		else
		{
			dManager.OnNonBuy(price, price - currency_free);
		}
	}

	/// <summary>
	/// Meant to follow a confirmed confirmBuyItem, whose stored tab, index and price it uses. The
	/// currency is deducted after the unlock, without checking the balance again.
	/// </summary>
	public void successBuy()
	{
		switch (tempMainTab)
		{
		case TabManager.mainTabs.weapon:
			if (main)
			{
				AnLockMainWeapon(selectBuyNum);
			}
			else
			{
				AnLockSubWeapon(selectBuyNum);
			}
			break;
		case TabManager.mainTabs.accessory:
			AnLockAccessroy(selectBuyNum);
			break;
		case TabManager.mainTabs.none:
			AnLockEquip(selectBuyNum);
			break;
		}
		dManager.OnBuyComp();
		useCurrencyFree(price);
	}

	public void UpdateTab()
	{
		// A tab of none means the purchase came from the equip panel, so false is passed to the
		// tab UI.
		tabManager.UpdateTabUI(tempMainTab != TabManager.mainTabs.none);
		dManager.HideBuyCompDialog();
	}

	/// <summary>
	/// Debt falls by the remaining threshold and the repay counter resets before storyNum is
	/// incremented, so the story started is the one for the old storyNum.
	/// </summary>
	private void NextStoryStart()
	{
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Story");
		GoogleAnalytics.Client.SetEventAction(storyNum.ToString());
		GoogleAnalytics.Client.Send();
		addDebt(-getNextRepay());
		nowRepay = 0;
		uiManager.OnNextStoryHideFrog();
		dManager.ShowSmoke(Vector3.zero, 5f);
		stManager.startStory(storyNum);
		storyNum++;
		PlayerPrefs.SetInt("PlayerPrefsStory", storyNum);
		ChangeBGM(PlayAudio.talk, true);
	}

	public void NextStoryEnd()
	{
		dManager.ShowSmoke(Vector3.zero, 5f);
		// Invoke finds the method by its name string, so ShowDelayPlusDialog and its variants must
		// keep their names.
		Invoke("ShowDelayPlusDialog", 1f);
	}

	private void ShowDelayPlusDialog()
	{
		ChangeBGM(PlayAudio.home, true);
		Debug.Log("OnPlusDialog : Normal");
		// storyNum has already been incremented by NextStoryStart here, so the salary is read from
		// the next index. The amount is held in addHanzoSalary until HanzoSalaryConfirm pays it.
		dManager.OnPlusDialog(hanzoSalary[storyNum]);
		addHanzoSalary = hanzoSalary[storyNum];
	}

	public void NextStoryEnd(bool flag)
	{
		dManager.ShowSmoke(Vector3.zero, 5f);
		if (flag)
		{
			Invoke("ShowDelayPlusDialog2", 1f);
		}
		else
		{
			Invoke("ShowDelayPlusDialog3", 1f);
		}
	}

	private void ShowDelayPlusDialog2()
	{
		ChangeBGM(PlayAudio.home, true);
		Debug.Log("OnPlusDialog : GET ACCESSORY");
		AnLockAccessroy(5);
		dManager.OnPlusDialog(hanzoSalary[storyNum], true);
		addHanzoSalary = hanzoSalary[storyNum];
	}

	private void ShowDelayPlusDialog3()
	{
		ChangeBGM(PlayAudio.home, true);
		Debug.Log("OnPlusDialog : SELL ACCESSORY");
		// Chosen when the accessory is sold instead of kept: the salary is raised by a fixed
		// 12000000 and accessory 5 stays locked.
		int salary = hanzoSalary[storyNum] + 12000000;
		dManager.OnPlusDialog(salary, false);
		addHanzoSalary = salary;
	}

	/// <summary>
	/// Pays the held salary with an immediate save, then refreshes the labels and bars.
	/// </summary>
	public void HanzoSalaryConfirm()
	{
		addCurrencyFreeSave(addHanzoSalary);
		mEffect.showEffect(addHanzoSalary);
		UpdateStatus();
		dManager.HidePlusDialog();
	}

	public void addDebt(int add)
	{
		debt += add;
		PlayerPrefs.SetInt("PlayerPrefsDebt", debt);
	}

	public int getDebt()
	{
		return debt;
	}

	/// <summary>
	/// For example, a threshold of 50000 with 20000 already repaid gives 30000.
	/// </summary>
	public int getNextRepay()
	{
		if (nextStoryRepay.Length <= storyNum)
		{
			return debt;
		}
		return nextStoryRepay[storyNum] - nowRepay;
	}

	public void BuyConsumeItem1()
	{
		addConsumeItem(6);
	}

	public void BuyConsumeItem2()
	{
		addConsumeItem(13);
	}

	public void BuyConsumeItem3()
	{
		addConsumeItem(27);
	}

	public void BuyConsumeItem4()
	{
		addConsumeItem(49);
	}

	public void addConsumeItem(int add)
	{
		consumeItem += add;
		PlayerPrefs.SetInt("PlayerPrefsConsumeItem", consumeItem);
		PlayerPrefs.Save();
		shop.UpdateConsumeItemCount();
	}

	/// <summary>
	/// Does nothing at zero items, and refuses while objManager.enemyAttackFlag is already set. A
	/// successful use sets that flag, so only one item can be active at a time.
	/// </summary>
	public void useConsumeItem()
	{
		if (consumeItem <= 0)
		{
			return;
		}
		if (objManager.enemyAttackFlag)
		{
			dManager.OnItemStopDialog();
			return;
		}
		consumeItem--;
		objManager.enemyAttackFlag = true;
		PlayerPrefs.SetInt("PlayerPrefsConsumeItem", consumeItem);
		PlayerPrefs.Save();
		shop.UpdateConsumeItemCount();
		dManager.OnItemUseDialog();
	}

	public void InitBuyNonConsumeItem1()
	{
		nonConsumeItem1 = true;
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem1", 1);
		BuyNonConsumeItem1();
	}

	public void InitBuyNonConsumeItem2()
	{
		nonConsumeItem2 = true;
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem2", 1);
		BuyNonConsumeItem2();
	}

	public void InitBuyNonConsumeItem3()
	{
		nonConsumeItem3 = true;
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem3", 1);
		BuyNonConsumeItem3();
	}

	/// <summary>
	/// Sets and saves all four ownership flags together, since owning item 4 stands for owning
	/// items 1 to 3.
	/// </summary>
	public void InitBuyNonConsumeItem4()
	{
		nonConsumeItem1 = true;
		nonConsumeItem2 = true;
		nonConsumeItem3 = true;
		nonConsumeItem4 = true;
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem1", 1);
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem2", 1);
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem3", 1);
		PlayerPrefs.SetInt("PlayerPrefsNonConsumeItem4", 1);
		PlayerPrefs.Save();
		BuyNonConsumeItem4();
	}

	private void BuyNonConsumeItem1()
	{
		shop.OnBuyLockItem1();
		item1.gameObject.SetActive(true);
		ChangeAddExp();
	}

	private void BuyNonConsumeItem2()
	{
		shop.OnBuyLockItem2();
		item2.gameObject.SetActive(true);
		ChangeAddMoney();
	}

	private void BuyNonConsumeItem3()
	{
		shop.OnBuyLockItem3();
		item3.gameObject.SetActive(true);
	}

	private void BuyNonConsumeItem4()
	{
		shop.OnBuyLockItem4();
		item1.gameObject.SetActive(true);
		item2.gameObject.SetActive(true);
		item3.gameObject.SetActive(true);
		ChangeAddExp();
		ChangeAddMoney();
	}

	public void AnLockMainWeapon(int num)
	{
		mWeaponLocks[num] = false;
		PlayerPrefsX.SetBoolArray("PlayerPrefsMainWeapon", mWeaponLocks);
	}

	public void AnLockSubWeapon(int num)
	{
		sWeaponLocks[num] = false;
		PlayerPrefsX.SetBoolArray("PlayerPrefsSubWeapon", sWeaponLocks);
	}

	public void AnLockAccessroy(int num)
	{
		accessoryLocks[num] = false;
		PlayerPrefsX.SetBoolArray("PlayerPrefsAccessory", accessoryLocks);
	}

	public void AnLockEquip(int num)
	{
		equipLocks[num] = false;
		PlayerPrefsX.SetBoolArray("PlayerPrefsEquip", equipLocks);
	}

	public void UpdateStatus()
	{
		LvLabel.text = myLevel.ToString();
		cFreeLabel.text = currency_free.ToString("#,0");
		expBar.fillAmount = getNeedExpPercent();
		gaugeSprite.fillAmount = spGauge;
		if (spGauge >= 1f)
		{
			specialTween.enabled = true;
		}
	}

	public void ChangeMainWeapon(int num)
	{
		if (myMainWeapon != num)
		{
			myMainWeapon = num;
			objManager.OnMainWeaponChange();
			PlayerPrefs.SetInt("PlayerPrefsMyMainWeapon", myMainWeapon);
			ChangeAddExp();
		}
	}

	public void ChangeSubWeapon(int num)
	{
		if (mySubWeapon != num)
		{
			mySubWeapon = num;
			objManager.OnSubWeaponChange();
			PlayerPrefs.SetInt("PlayerPrefsMySubWeapon", mySubWeapon);
			ChangeAddExp();
		}
	}

	/// <summary>
	/// Base 1 plus both weapon bonuses, doubled by item 1. For example, main 2 and sub 1 give 1 + 2
	/// + 1 = 4, or 8 with the item.
	/// </summary>
	private void ChangeAddExp()
	{
		tAddExp = 1 + mWeaponBonus[myMainWeapon] + sWeaponBonus[mySubWeapon];
		if (nonConsumeItem1)
		{
			tAddExp *= 2;
		}
	}

	/// <summary>
	/// Base 5 plus the accessory and mokujin bonuses, doubled from story 8 on and doubled again by
	/// item 2. For example, accessory 5 and mokujin 4 give 5 + 10 + 5 = 20, which becomes 40 and
	/// then 80.
	/// </summary>
	public void ChangeAddMoney()
	{
		if (storyNum < 8)
		{
			tAddMoney = 5 + accessoryBonus[myAccessory] + mokujinBonus[myMokujin];
		}
		else
		{
			tAddMoney = 5 + accessoryBonus[myAccessory] + mokujinBonus[myMokujin];
			tAddMoney *= 2;
		}
		if (nonConsumeItem2)
		{
			tAddMoney *= 2;
		}
	}

	public void ChangeAccessory(int num)
	{
		if (myAccessory != num)
		{
			myAccessory = num;
			objManager.OnAccessoryChange();
			PlayerPrefs.SetInt("PlayerPrefsMyAccessory", myAccessory);
			ChangeAddMoney();
		}
	}

	public void ChangeMokujin(int num)
	{
		if (myMokujin != num)
		{
			myMokujin = num;
			objManager.OnMokujinTypeChange(true);
			PlayerPrefs.SetInt("PlayerPrefsMyMokujin", myMokujin);
			ChangeAddMoney();
		}
	}

	public void ChangeSkill(int num)
	{
		if (mySkill != num)
		{
			mySkill = num;
			objManager.OnSkillChange();
			special.SetActive(mySkill != 0);
			PlayerPrefs.SetInt("PlayerPrefsMySkill", mySkill);
		}
	}

	/// <summary>
	/// Skill 1 triggers a cut-in only when the gauge is full and the object manager reports the
	/// attack ready. Any other non-zero skill rolls a random henge form on a full gauge. Both paths
	/// empty the gauge and stop the full-gauge tween.
	/// </summary>
	public void SPCutIn()
	{
		if (mySkill != 0)
		{
			if (mySkill == 1)
			{
				Debug.Log("SPCutIn");
				if (spGauge == 1f && objManager.OnSPAttackReady())
				{
					// Random.Range(0,100) <= 10 matches 11 of the 100 possible values, so skill 2
					// comes up about 11% of the time and skill 1 otherwise.
					skillNum = ((UnityEngine.Random.Range(0, 100) <= 10) ? 2 : 1);
					spFlag = true;
					dManager.ShowCutIn();
					gaugeSprite.fillAmount = (spGauge = 0f);
					specialTween.enabled = false;
				}
				return;
			}
			if (spGauge == 1f)
			{
				// The integer Range excludes 6, so the form is 0 to 5. Form 0 unlocks no book, and
				// forms 1 to 5 unlock the book listed in hengeBooks.
				myHenge = UnityEngine.Random.Range(0, 6);
				objManager.OnHengeChange();
				gaugeSprite.fillAmount = (spGauge = 0f);
				specialTween.enabled = false;
				PlayerPrefs.SetInt("PlayerPrefsMyHenge", myHenge);
				if (myHenge > 0)
				{
					OnAnLockBookChara(hengeBooks[myHenge]);
				}
			}
		}
	}

	/// <summary>
	/// Runs on each hit: it adds experience and currency at the current rates and, when a skill is
	/// equipped, adds 0.05 to the gauge, so an empty gauge fills after 20 hits.
	/// </summary>
	public void spGaugeUP()
	{
		addExp();
		addCurrencyFree(tAddMoney);
		if (mySkill != 0)
		{
			spGauge = Mathf.Min(spGauge + 0.05f, 1f);
			if (spGauge >= 1f)
			{
				specialTween.enabled = true;
			}
			gaugeSprite.fillAmount = spGauge;
		}
	}

	public void ShowUnityAdsRateUP()
	{
		ShowOptions showOptions = new ShowOptions();
		showOptions.pause = true;
		showOptions.resultCallback = ResultUnityAdsRateUP;
		Advertisement.Show(null, showOptions);
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("UnityAds");
		GoogleAnalytics.Client.SetEventAction("Rate UP");
		GoogleAnalytics.Client.Send();
	}

	/// <summary>
	/// Failed and Skipped both count as failure, and the reward goes to the UI manager only when
	/// the ad plays to the end.
	/// </summary>
	public void ResultUnityAdsRateUP(ShowResult res)
	{
		if (res == ShowResult.Failed)
		{
			Debug.Log("再生失敗");
			uiManager.OnUnityAdsRateUPFailed();
		}
		else if (res == ShowResult.Skipped)
		{
			Debug.Log("途中でスキップした");
			uiManager.OnUnityAdsRateUPFailed();
		}
		else if (res == ShowResult.Finished)
		{
			Debug.Log("最後まで再生した");
			uiManager.OnUnityAdsRateUPFinished();
		}
	}

	public void ShowUnityAdsRefund()
	{
		ShowOptions showOptions = new ShowOptions();
		showOptions.pause = true;
		showOptions.resultCallback = ResultUnityAdsRefund;
		Advertisement.Show(null, showOptions);
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("UnityAds");
		GoogleAnalytics.Client.SetEventAction("Refund");
		GoogleAnalytics.Client.Send();
	}

	public void ResultUnityAdsRefund(ShowResult res)
	{
		if (res == ShowResult.Failed)
		{
			Debug.Log("再生失敗");
			uiManager.OnUnityAdsRefundFailed();
		}
		else if (res == ShowResult.Skipped)
		{
			Debug.Log("途中でスキップした");
			uiManager.OnUnityAdsRefundFailed();
		}
		else if (res == ShowResult.Finished)
		{
			Debug.Log("最後まで再生した");
			uiManager.OnUnityAdsRefundFinished();
		}
	}

	public void ShowUnityAdsMoney()
	{
		if (Advertisement.isReady())
		{
			ShowOptions showOptions = new ShowOptions();
			showOptions.pause = true;
			showOptions.resultCallback = ResultUnityAdsMoney;
			Advertisement.Show(null, showOptions);
		}
	}

	/// <summary>
	/// The analytics event here is sent after every result, while the other two ad flows send
	/// theirs when the ad is requested.
	/// </summary>
	public void ResultUnityAdsMoney(ShowResult res)
	{
		if (res == ShowResult.Failed)
		{
			Debug.Log("再生失敗");
			uiManager.HideAdHanzo();
		}
		else if (res == ShowResult.Skipped)
		{
			Debug.Log("途中でスキップした");
			uiManager.HideAdHanzo();
		}
		else if (res == ShowResult.Finished)
		{
			Debug.Log("最後まで再生した");
			dManager.OnMoneyDialog();
			uiManager.HideAdHanzo();
		}
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("UnityAds");
		GoogleAnalytics.Client.SetEventAction("Money");
		GoogleAnalytics.Client.Send();
	}

	/// <summary>
	/// Ready ads are offered only when a 0–99 roll falls under 40, that is 40 of 100 rolls.
	/// isReadyUnityAdsNonRandom skips the roll.
	/// </summary>
	public bool isReadyUnityAds()
	{
		return Advertisement.isReady() && UnityEngine.Random.Range(0, 100) < 40;
	}

	public bool isReadyUnityAdsNonRandom()
	{
		return Advertisement.isReady();
	}

	/// <summary>
	/// Asking for the track already selected does nothing, so repeated calls do not restart the
	/// music. With play set to false, the clip is loaded and paused and PlayBGM resumes it later.
	/// </summary>
	public void ChangeBGM(PlayAudio audio, bool play)
	{
		if (playAudio != audio)
		{
			if (audio == PlayAudio.stop)
			{
				audioBGM.Pause();
			}
			else
			{
				audioBGM.clip = aClipBGM[(int)audio];
				if (play)
				{
					audioBGM.Play();
				}
				else
				{
					audioBGM.Pause();
				}
			}
			playAudio = audio;
		}
	}

	public void PlayBGM()
	{
		if (playAudio != PlayAudio.stop)
		{
			audioBGM.Play();
		}
	}

	/// <summary>
	/// Toggles music and effects together from one flag and saves it. The NGUI sound volume is set
	/// only in Start.
	/// </summary>
	public void BGM_ONOFF()
	{
		bgmFlag = !bgmFlag;
		audioBGM.mute = !bgmFlag;
		audioSE.mute = !bgmFlag;
		if (bgmFlag)
		{
			PlayerPrefs.SetInt("PlayerPrefsBgm", 1);
		}
		else
		{
			PlayerPrefs.SetInt("PlayerPrefsBgm", 0);
		}
	}

	public void PUSH_ONOFF()
	{
		pushFlag = !pushFlag;
		if (pushFlag)
		{
			PlayerPrefs.SetInt("PlayerPrefsPush", 1);
		}
		else
		{
			PlayerPrefs.SetInt("PlayerPrefsPush", 0);
		}
	}

	public void Slash1SE()
	{
		audioSE.PlayOneShot(slash1SE);
	}

	public void Slash2SE()
	{
		audioSE.PlayOneShot(slash2SE);
	}

	public void Slash3SE()
	{
		audioSE.PlayOneShot(slash3SE);
	}

	public void KatonSE()
	{
		audioSE.PlayOneShot(katonSE);
	}

	public void OirokeSE()
	{
		audioSE.PlayOneShot(oirokeSE);
	}

	public void SubWeaponSE()
	{
		audioSE.PlayOneShot(subWeaponSE);
	}

	public void ImpactSE()
	{
		audioSE.PlayOneShot(impactSE);
	}

	public void FeverInSE()
	{
		audioSE.PlayOneShot(feverInSE);
	}

	public void TelepoSE()
	{
		audioSE.PlayOneShot(telepoSE);
	}

	public void SmokeSE()
	{
		audioSE.PlayOneShot(smokeSE);
	}

	/// <summary>
	/// Picks index 0, 1 or 2 because the upper bound is excluded, so attackSE needs at least three
	/// clips.
	/// </summary>
	public void AttackSE()
	{
		audioSE.PlayOneShot(attackSE[UnityEngine.Random.Range(0, 3)]);
	}

	public void CountSE1()
	{
		audioSE.PlayOneShot(countSE1);
	}

	public void CountSE2()
	{
		audioSE.PlayOneShot(countSE2);
	}

	public void CountSE3()
	{
		audioSE.PlayOneShot(countSE3);
	}

	public void RaceStartSE()
	{
		audioSE.PlayOneShot(raceStartSE);
	}

	public void RaceFinishSE()
	{
		audioSE.PlayOneShot(raceFinishSE);
	}

	public void CheerSE()
	{
		audioSE.PlayOneShot(cheerSE);
	}

	public void LvupSE()
	{
		audioSE.PlayOneShot(lvupSE);
	}

	public void CutInSE()
	{
		audioSE.PlayOneShot(cutInSE);
	}

	public void ShowRanking()
	{
		LobiRankingBridge.PresentRanking();
	}

	/// <summary>
	/// Sends nothing when the ranking SDK is not ready; the score submitted is nowSave.
	/// </summary>
	public void SendRanking()
	{
		if (LobiCoreBridge.IsReady())
		{
			// The callback goes by name to this GameObject, so SendRankingCallback must keep
			// that name.
			LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", "saveRanking", nowSave);
		}
	}

	private void SendRankingCallback(string message)
	{
	}

	public void OpenURL()
	{
		Application.OpenURL(URL_ANDROID);
	}
}
