/*
 * Controls the home-screen menus: left tabs (shop, book, setting) on a shared menu board, right
 * tabs (clothes, equip) opened with a scroll animation, a frog screen, a timed ad character and a
 * betting race. Most opening paths first check animeFlag and objManager.OnMoveCheck, hide the
 * other button group and switch music; closing reverses this. The race runs through OnShowRace,
 * selectChara, OnChange and OnSubmit, ShowResult with the finishing rank, then HideResult, sharing
 * rates, bet, charaNum and sum between steps. First-visit tutorial flags come from PlayerPrefs in
 * Start and are stored as 1 once shown.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
	//left
	[SerializeField]
	private GameObject menuBoard;
	[SerializeField]
	private GameObject background;

	[SerializeField]
	private GameObject set;
	[SerializeField]
	private GameObject credit;
	[SerializeField]
	private GameObject howto;

	[SerializeField]
	private GameObject adHanzo;

	/// <summary>
	/// The values index contentsL and the children of LeftBtns, so their order must match both;
	/// none means no tab is open.
	/// </summary>
	private enum LeftUI{
		shop,
		book,
		setting,
		none
	}

	/// <summary>
	/// Holds the open left tab, which LeftUIOpen uses to pick its case and to know which content
	/// and button to reset.
	/// </summary>
	[SerializeField]
	private LeftUI leftUI = LeftUI.none;

	[SerializeField]
	private GameObject[] contentsL;

	[SerializeField]
	private Transform LeftBtns;

	[SerializeField]
	private Transform adHanzoPosi;

	[SerializeField]
	private Animation adHanzoAnime;

	/// <summary>
	/// Set by AnimationEnd for the length of the right-tab animation plus 1.25 s, and checked by
	/// race, frog and right-tab opening and closing.
	/// </summary>
	[SerializeField]
	private bool animeFlag = false;

	// /left

	//right

	[SerializeField]
	private Animation scrollAnime;

	[SerializeField]
	public RightUI rightUI = RightUI.none;

	/// <summary>
	/// The values index contentsR; equip versus other values chooses the mode passed to
	/// objManager's dressed-mode calls.
	/// </summary>
	public enum RightUI{
		clothes,
		equip,
		none
	}


	[SerializeField]
	private GameObject rightBtns;
	[SerializeField]
	private GameObject scroller;
	[SerializeField]
	private GameObject grid;
	[SerializeField]
	private GameObject specialBtn;
	[SerializeField]
	private GameObject frogBtn;


	[SerializeField]
	private GameObject[] contentsR;

	[SerializeField]
	private GameObject frog;

	//race
	[SerializeField]
	private RaceManager raceManager;

	[SerializeField]
	private Transform charaObj;
	[SerializeField]
	private Transform charaObjR;

	[SerializeField]
	private GameObject raceUI;
	[SerializeField]
	private GameObject betUI;
	[SerializeField]
	private GameObject race_rightUI;
	[SerializeField]
	private GameObject rateUPBtn, refundBtn;

	[SerializeField]
	private GameObject raceSelect;
	[SerializeField]
	private GameObject raceBet;
	[SerializeField]
	private GameObject raceResult;

	[SerializeField]
	private int selectNum;
	[SerializeField]
	private int charaNum;

	/// <summary>
	/// Maps the picked character index to the number that OnSubmit passes to raceManager.OnSetting.
	/// </summary>
	[SerializeField]
	private int[] correspNum;

	//lane assign
	[SerializeField]
	private int[] correspLaneNum;

	[SerializeField]
	private UILabel label0, label1, label2, label3;

	[SerializeField]
	private UILabel nowBetLabel;
	[SerializeField]
	private UILabel upperLabel;

	/// <summary>
	/// Bounds are in tenths, and the upper bound of Random.Range for ints is exclusive, so min 15
	/// and max 30 give rates from 1.5 to 2.9.
	/// </summary>
	[SerializeField]
	private int[] RateMax; 
	[SerializeField]
	private int[] RateMin;

	[SerializeField]
	private int bet;

	[SerializeField]
	private UIInput input;
	[SerializeField]
	private UISprite iconSP;
	[SerializeField]
	private UILabel rateLabel;


	[SerializeField]
	private SpriteRenderer emotionSPR;
	[SerializeField]
	private Sprite[] emotionSPs;

	[SerializeField]
	private float[] myRates;
	[SerializeField]
	private int sum;

	/// <summary>
	/// The bet cap is the level times 5000; nowMoney is read once when the race screen opens.
	/// </summary>
	[SerializeField]
	private int upper;
	[SerializeField]
	private int nowMoney;
	[SerializeField]
	private bool moneyFlag;

	[SerializeField]
	private UISprite icon1, icon2, icon3, icon4;
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private UILabel rateLabel2;
	[SerializeField]
	private UILabel betLabel;
	[SerializeField]
	private UILabel winningsLabel;

	[SerializeField]
	private Animation[] animations;

	[SerializeField]
	private bool initCharaFlag;
	[SerializeField]
	private bool initMokujinFlag;
	[SerializeField]
	private bool initRaceFlag;

	/// <summary>
	/// Each flag is true when its key is missing or 0, meaning that tutorial has not been shown.
	/// </summary>
	private void Start(){
		initCharaFlag = (PlayerPrefs.GetInt("PlayerPrefsCharaSetTuto", 0) == 0);
		initMokujinFlag = (PlayerPrefs.GetInt("PlayerPrefsMokujinTuto", 0) == 0);
		initRaceFlag = (PlayerPrefs.GetInt("PlayerPrefsRaceTuto", 0) == 0);
	}

	// / Hide

	public void HideUIButtons(bool special){
		// The special argument controls specialBtn; the left buttons, grid and frog button are
		// always hidden.
		LeftBtns.gameObject.SetActive(false);
		grid.SetActive(false);
		specialBtn.SetActive(special);
		frogBtn.SetActive(false);

	}

	public void ShowUIButtons(bool special){
		LeftBtns.gameObject.SetActive(true);
		grid.SetActive(true);
		specialBtn.SetActive(special);
		frogBtn.SetActive(true);
	}

	public bool OnCheckCloseUI(){
		// True only when neither side has a tab open.
		return leftUI == LeftUI.none && rightUI == RightUI.none;
	}

	//race

	public void OnShowRace(){

		// Ignored while the right-tab animation runs or objManager reports movement.
		if(animeFlag) return;
		if(SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnMoveCheck()) return;

		// Shown once: the race tutorial dialog opens and book characters 2, 3 and 4 are unlocked.
		if(initRaceFlag){
			initRaceFlag = false;
			PlayerPrefs.SetInt("PlayerPrefsRaceTuto", 1);
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnTRaceDialog();

			SingletonMonoBehaviourFast<GameManager>.Instance.OnAnLockBookChara(2);
			SingletonMonoBehaviourFast<GameManager>.Instance.OnAnLockBookChara(3);
			SingletonMonoBehaviourFast<GameManager>.Instance.OnAnLockBookChara(4);
		}

		GoogleAnalytics.Client.SendScreenHit("Race Screen");

		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.ShowRaceObj();
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowBigCenterSmoke();

		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.bet, true);


		LeftBtns.gameObject.SetActive(false);
		rightBtns.SetActive(false);

		raceSelect.SetActive(true);
		raceBet.SetActive(false);
		raceUI.SetActive(true);

		// Offered only when an ad is ready; OnUnityAdsRateUPFinished doubles the rates and hides
		// the button.
		rateUPBtn.SetActive(SingletonMonoBehaviourFast<GameManager>.Instance.isReadyUnityAds());

		upper = SingletonMonoBehaviourFast<GameManager>.Instance.myLevel * 5000;
		nowMoney = SingletonMonoBehaviourFast<GameManager>.Instance.getCurrencyFree();
		// Example: level 3 gives a cap of 15000. With 9000 money moneyFlag is true, so OnChange
		// clamps to 9000 instead.
		moneyFlag = ( nowMoney <= upper);



		// Rates are drawn again on every visit, so a double from the ad lasts only for this race.
		myRates[0] = Random.Range(RateMin[0], RateMax[0]) / 10f;
		myRates[1] = Random.Range(RateMin[1], RateMax[1]) / 10f;
		myRates[2] = Random.Range(RateMin[2], RateMax[2]) / 10f;
		myRates[3] = Random.Range(RateMin[3], RateMax[3]) / 10f;


		label0.text = string.Format("x {0}", myRates[0].ToString("F1"));
		label1.text = string.Format("x {0}", myRates[1].ToString("F1"));
		label2.text = string.Format("x {0}", myRates[2].ToString("F1"));
		label3.text = string.Format("x {0}", myRates[3].ToString("F1"));
	
	}

	//ads 

	public void OnUnityAdsRateUPFinished(){
		// Example: x1.5 becomes x3.0. The button is hidden afterwards, so this can happen only
		// once per visit.
		myRates[0] *=2f;
		myRates[1] *=2f;
		myRates[2] *=2f;
		myRates[3] *=2f;
		
		label0.text = string.Format("x {0}", myRates[0].ToString("F1"));
		label1.text = string.Format("x {0}", myRates[1].ToString("F1"));
		label2.text = string.Format("x {0}", myRates[2].ToString("F1"));
		label3.text = string.Format("x {0}", myRates[3].ToString("F1"));

		rateUPBtn.SetActive(false);
	}

	public void OnUnityAdsRateUPFailed(){
		rateUPBtn.SetActive(false);

	}

	public void selectChara(string num){
		
		// num comes as text, and charaNum indexes myRates, animations and the children of charaObj
		// and charaObjR. The icon name appends num after a 0, so it expects one digit.
		charaNum = int.Parse(num);
		selectNum = correspNum[charaNum];

		iconSP.spriteName = "zukan_dialog_chara0" + num;
		charaObj.GetChild(charaNum).gameObject.SetActive(true);
		nowBetLabel.text = string.Format("x {0}", myRates[charaNum].ToString("F1"));

		upperLabel.text = string.Format("現在の賭け金上限\n{0} 両", upper);

		raceSelect.SetActive(false);
		raceBet.SetActive(true);

		emotionSPR.sprite = emotionSPs[Random.Range(0, emotionSPs.Length)];
	}

	public void selectCharaBack(){
		// Hides the character shown by selectChara before the picker returns.
		charaObj.GetChild(charaNum).gameObject.SetActive(false);

		raceSelect.SetActive(true);
		raceBet.SetActive(false);
	}

	public void OnHideRace(){

		// Also reached through HideResult, and skipped while animeFlag is set.
		if(animeFlag) return;
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.HideRaceObj();
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke(Vector3.zero, 9f);
		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.home, true);

		LeftBtns.gameObject.SetActive(true);
		rightBtns.SetActive(true);

		raceUI.SetActive(false);
	}

	public void OnCharaDetail(){
		// The character and the emotion bubble stay hidden while the detail dialog is open;
		// HideCharaDetail shows them again.
		charaObj.gameObject.SetActive(false);
		emotionSPR.transform.parent.gameObject.SetActive(false);
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnRDetailDialog(charaNum);
	}

	public void HideCharaDetail(){
		charaObj.gameObject.SetActive(true);
		emotionSPR.transform.parent.gameObject.SetActive(true);
	}

	public void OnChange(){
		string text = input.value;

		// Assumes the field holds digits only, since int.Parse throws otherwise.
		if(string.IsNullOrEmpty(text)) return;

		// Clamps to the lower of money and cap: with cap 15000 and 20000 money, moneyFlag is
		// false, so typing 18000 becomes 15000.
		if(moneyFlag){
			if(int.Parse(text) > nowMoney){
				input.value = nowMoney.ToString();
			}
		}else{
			if(int.Parse(text) > upper){
				input.value = upper.ToString();
			}
		}
	}
	public void OnSubmit(){
		string text = input.value;

		if(string.IsNullOrEmpty(text)) return;
		bet = int.Parse(text);

		// Zero or a negative bet clears the field and starts nothing.
		if(bet <= 0){
			input.value = null;
			return;
		}

		// Without enough money nothing happens except clearing the field below. On success the bet
		// is deducted before the race starts with selectNum.
		if(SingletonMonoBehaviourFast<GameManager>.Instance.confirmCurrencyFree(bet)){

			Debug.Log("BET : " + bet);
		
			SingletonMonoBehaviourFast<GameManager>.Instance.useCurrencyFree(bet);

			SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.race, false);


			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke(Vector3.zero, 9f);
			raceManager.OnSetting(selectNum);
			charaObj.GetChild(charaNum).gameObject.SetActive(false);
			betUI.SetActive(false);
			race_rightUI.SetActive(true);
		}

		input.value = null;
	}
	public void ShowResult(int myRank, int[] rankLane){
		// Rank 1 wins. rankLane must hold at least four lanes, which fill icon1 to icon4 in order.
		charaObjR.GetChild(charaNum).gameObject.SetActive(true);
		rateLabel2.text = string.Format("x {0}", myRates[charaNum].ToString("F1"));
		betLabel.text = bet.ToString();

		if(myRank == 1){
			rankLabel.text = "勝利";
			SingletonMonoBehaviourFast<GameManager>.Instance.CheerSE();
			animations[charaNum].Play("ninja_rejoice");
			// Payout is the bet times the shown rate (whole tenths), rounded up, e.g. bet 101 at x1.5 gives 152; the stake is not returned on top.
			sum = Mathf.CeilToInt(bet * Mathf.RoundToInt(myRates[charaNum] * 10f) / 10f);
		}else{
			rankLabel.text = "敗北";
			sum = 0;
			animations[charaNum].Play("ninja_beaten");
			SingletonMonoBehaviourFast<GameManager>.Instance.ShowAdResult();
			// On a loss, a refund is offered only when an ad is ready.
			refundBtn.SetActive(SingletonMonoBehaviourFast<GameManager>.Instance.isReadyUnityAds());
		}

		winningsLabel.text = sum.ToString();


		betUI.SetActive(true);
		raceBet.SetActive(false);
		raceResult.SetActive(true);
		race_rightUI.SetActive(false);



		icon1.spriteName = "icon" + correspLaneNum[rankLane[0]];
		icon2.spriteName = "icon" + correspLaneNum[rankLane[1]];
		icon3.spriteName = "icon" + correspLaneNum[rankLane[2]];
		icon4.spriteName = "icon" + correspLaneNum[rankLane[3]];
		
		SingletonMonoBehaviourFast<GameManager>.Instance.nendIcon.Show();
	}

	//ads 
	public void OnUnityAdsRefundFailed(){
		refundBtn.SetActive(false);
	}
	
	public void OnUnityAdsRefundFinished(){
		// Returns the lost stake; sum stays 0, so HideResult credits nothing more.
		SingletonMonoBehaviourFast<GameManager>.Instance.addEffectCurrencyFree(bet);
		refundBtn.SetActive(false);
	}

	public void HideResult(){
		// Winnings are credited only after the screen closes, and only when nonzero.
		OnHideRace();
		charaObjR.GetChild(charaNum).gameObject.SetActive(false);
		raceResult.SetActive(false);

		SingletonMonoBehaviourFast<GameManager>.Instance.nendIcon.Hide();

		if(sum != 0)
			SingletonMonoBehaviourFast<GameManager>.Instance.addEffectCurrencyFree(sum);
	}

	//frog

	public void OnShowFrog(){
		if(animeFlag) return;
		if(SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnMoveCheck()) return;
		// Object updates stay stopped until OnCloseFrog or OnNomalUI restarts them.
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StopUpdate();

		LeftBtns.gameObject.SetActive(false);
		rightBtns.SetActive(false);
		frog.SetActive(true);

		HideAdHanzo();
	}

	public void OnCloseFrog(){
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StartUpdate(true);

		LeftBtns.gameObject.SetActive(true);
		rightBtns.SetActive(true);
		frog.SetActive(false);
	}

	public void OnNextStoryHideFrog(){
		// Only hides the frog. The buttons stay hidden and updates stay stopped until OnNomalUI
		// restores them.
		frog.SetActive(false);
	}

	public void OnNomalUI(){
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StartUpdate(true);

		LeftBtns.gameObject.SetActive(true);
		rightBtns.SetActive(true);
	}



	//right tabs

	public void OnClothes(){
		// On the first visit the tutorial dialog replaces the right-tab ad. The flag is stored
		// before RightUIOpen's own checks run.
		if(initCharaFlag){
			initCharaFlag = false;
			PlayerPrefs.SetInt("PlayerPrefsCharaSetTuto", 1);
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnTCharaSettingDialog();
		}else{
			SingletonMonoBehaviourFast<GameManager>.Instance.ShowAdRightTab();
		}
		
		RightUIOpen(RightUI.clothes);
	}

	public void OnEquip(){
		if(initMokujinFlag){
			initMokujinFlag = false;
			PlayerPrefs.SetInt("PlayerPrefsMokujinTuto", 1);
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnTMokujinDialog();
		}else{
			SingletonMonoBehaviourFast<GameManager>.Instance.ShowAdRightTab();
		}

		RightUIOpen(RightUI.equip);
	}



	private void RightUIOpen(RightUI ui){
		// Only the left buttons are hidden here. animeFlag is set by AnimationEnd, so a second
		// call in the same frame is not blocked by it.
		if(animeFlag) return;
		if(SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnMoveCheck()) return;
		
		rightUI = ui;
		
		contentsR[(int)ui].SetActive(true);
		
		LeftBtns.gameObject.SetActive(false);
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StopUpdate();
		
		StartCoroutine("AnimationEnd");
	}

	public void RightUIClose(){

		// Refused while the open animation or its 1.25 s tail is still running.
		if(animeFlag) return;

		scroller.SetActive(false);
		contentsR[(int)rightUI].SetActive(false);
		
		LeftBtns.gameObject.SetActive(true);

		// Puts rightBtns back at local x 0.
		rightBtns.transform.localPositionX(0);

		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnDressedModeEnd(rightUI == RightUI.equip);

		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.home, true);

		rightUI = RightUI.none;
	}

	private IEnumerator AnimationEnd(){

		animeFlag = true;

		scrollAnime.Play("showScroller1");

		while(scrollAnime.isPlaying){
			yield return new WaitForEndOfFrame();
		}
	
		// Dressed mode and menu music start only after the scroller animation has finished
		// playing.
		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnDressedMode(rightUI == RightUI.equip);

		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.menu, true);



		// animeFlag stays set for this extra pause, so closing or reopening waits for it.
		yield return new WaitForSeconds(1.25f);
		animeFlag = false;
	
	}

	//left tabs

	public void OnShop(){
		LeftUIOpen(LeftUI.shop);
	}

	public void OnBook(){
		LeftUIOpen(LeftUI.book);
	}

	public void OnSetting(){
		LeftUIOpen(LeftUI.setting);
	}



	public void OnShowAdHanzo(){
		adHanzo.SetActive(true);
		// Hides itself after 7 s unless hidden earlier; a pending hide from an earlier showing is
		// dropped first.
		CancelInvoke("HideAdHanzo");
		Invoke("HideAdHanzo", 7f);
	}

	public void HideAdHanzo(){

		// Smoke appears only when the character is actually visible, so calling this while hidden
		// just stops and hides it.
		if(adHanzo.activeInHierarchy)
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.ShowSmoke(adHanzoPosi.position, 2f);

		adHanzoAnime.Stop();
		adHanzo.SetActive(false);
	}


	private void LeftUIOpen(LeftUI ui){

		// Reopening the current tab does nothing.
		if(leftUI == ui) return;
		if(SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnMoveCheck()) return;

		// From no tab, this opens the board, hides the right buttons and ad character, and shows
		// the left-tab ad. Switching away from setting also resets its subpages to set. Otherwise
		// the previous content is just hidden.
		if(leftUI == LeftUI.none){
			menuBoard.SetActive(true);
			background.SetActive(true);

			rightBtns.SetActive(false);
			HideAdHanzo();
			SingletonMonoBehaviourFast<GameManager>.Instance.ShowAdLeftTab();

		}else if(leftUI == LeftUI.setting){

			set.SetActive(true);
			credit.SetActive(false);
			howto.SetActive(false);
			contentsL[(int)leftUI].SetActive(false);
			LeftBtns.GetChild((int)leftUI).localPositionX(0);

		}else{
			contentsL[(int)leftUI].SetActive(false);
			LeftBtns.GetChild((int)leftUI).localPositionX(0);
		}
		
		contentsL[(int)ui].SetActive(true);
		// The chosen button moves to x 30 and the previous one returns to 0; for example, book to
		// shop shifts child 1 back and child 0 out.
		LeftBtns.GetChild((int)ui).localPositionX(30);
		
		leftUI = ui;

		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StopUpdate();
		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.menu, true);

	
	}

	public void LeftUIClose(){


		menuBoard.SetActive(false);
		background.SetActive(false);

		rightBtns.SetActive(true);
		
		// Uses leftUI as an index, so it expects a tab to be open.
		contentsL[(int)leftUI].SetActive(false);
		LeftBtns.GetChild((int)leftUI).localPositionX(0);
		leftUI = LeftUI.none;

		SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StartUpdate(true);

		SingletonMonoBehaviourFast<GameManager>.Instance.ChangeBGM(GameManager.PlayAudio.home, true);
	}

	//sub click

	public void OnSettingBack(){
		// set, credit and howto are the setting subpages; OnHowTo leaves credit as it is.
		set.SetActive(true);
		credit.SetActive(false);
		howto.SetActive(false);
	}

	public void OnCredit(){
		set.SetActive(false);
		credit.SetActive(true);
	}

	public void OnHowTo(){
		set.SetActive(false);
		howto.SetActive(true);
	}
}
