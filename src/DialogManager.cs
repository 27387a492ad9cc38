using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the dialogs, the smoke and the cut-ins. Each dialog is its label: showing it activates
/// the label's object and writes its amounts there. A dialog whose button has nothing else to call
/// closes through CloseDialog.
/// </summary>
public class DialogManager : MonoBehaviour
{
	[SerializeField]
	private UILabel startDialog;
	[SerializeField]
	private UILabel plusDialog;
	[SerializeField]
	private GameObject plusHanzo;
	[SerializeField]
	private UILabel itemStopDialog;
	[SerializeField]
	private UILabel itemUseDialog;
	[SerializeField]
	private UILabel buyDialog;
	[SerializeField]
	private UILabel nonBuyDialog;
	[SerializeField]
	private UILabel buyCompDialog;
	[SerializeField]
	private UILabel moneyDialog;
	[SerializeField]
	private int adMoney = 3000;
	[SerializeField]
	private UILabel tRaceDialog;
	[SerializeField]
	private UILabel tCharaSettingDialog;
	[SerializeField]
	private UILabel tMokujinDialog;
	[SerializeField]
	private UILabel tRepayDialog;
	[SerializeField]
	private UILabel topDialog;
	[SerializeField]
	private UILabel rDetailDialog;
	[SerializeField]
	[Multiline]
	private string[] rDetailText;
	[SerializeField]
	private UILabel endDialog;
	[SerializeField]
	private UILabel loadingDialog;

	[SerializeField]
	private ParticleSystem smoke;
	[SerializeField]
	private Transform debtPosi;
	[SerializeField]
	private moneyEffect knockMoney;

	[SerializeField]
	private Animation cutIn;
	[SerializeField]
	private Animation eaCutIn;
	[SerializeField]
	private Animation eaEndCutIn;

	public void OnStartDialog(){
		startDialog.gameObject.SetActive(true);
	}

	public void OnPlusDialog(int num){
		OnPlusDialog(num, false);
	}

	/// <summary>
	/// hanzo shows Hanzo beside the salary when he was kept.
	/// </summary>
	public void OnPlusDialog(int num, bool hanzo){
		plusDialog.text = "+" + num.ToString("#,0") + " 両";
		plusHanzo.SetActive(hanzo);
		plusDialog.gameObject.SetActive(true);
	}

	public void HidePlusDialog(){
		plusDialog.gameObject.SetActive(false);
	}

	public void OnItemStopDialog(){
		itemStopDialog.gameObject.SetActive(true);
	}

	public void OnItemUseDialog(){
		itemUseDialog.gameObject.SetActive(true);
	}

	public void OnBuyDialog(int price){
		buyDialog.text = price.ToString("#,0") + " 両";
		buyDialog.gameObject.SetActive(true);
	}

	public void OnNonBuy(int price, int shortage){
		nonBuyDialog.text = price.ToString("#,0") + " 両\n" + shortage.ToString("#,0") + " 両 足りません";
		nonBuyDialog.gameObject.SetActive(true);
	}

	public void OnBuyComp(){
		buyDialog.gameObject.SetActive(false);
		buyCompDialog.gameObject.SetActive(true);
	}

	public void HideBuyCompDialog(){
		buyCompDialog.gameObject.SetActive(false);
	}

	public void OnMoneyDialog(){
		moneyDialog.text = "+" + adMoney.ToString("#,0") + " 両";
		moneyDialog.gameObject.SetActive(true);
	}

	/// <summary>
	/// The money dialog's button: the reward of the ad is paid.
	/// </summary>
	public void OnMoneyGet(){
		moneyDialog.gameObject.SetActive(false);
		SingletonMonoBehaviourFast<GameManager>.Instance.addEffectCurrencyFree(adMoney);
	}

	public void OnTRaceDialog(){
		tRaceDialog.gameObject.SetActive(true);
	}

	public void OnTCharaSettingDialog(){
		tCharaSettingDialog.gameObject.SetActive(true);
	}

	public void OnTMokujinDialog(){
		tMokujinDialog.gameObject.SetActive(true);
	}

	public void OnTRepayDialog(){
		tRepayDialog.gameObject.SetActive(true);
	}

	public void OnTopDialog(){
		topDialog.gameObject.SetActive(true);
	}

	public void OnRDetailDialog(int num){
		rDetailDialog.text = rDetailText[num];
		rDetailDialog.gameObject.SetActive(true);
	}

	public void OnEndDialog(){
		endDialog.gameObject.SetActive(true);
	}

	public void OnLoaingDialog(){
		loadingDialog.gameObject.SetActive(true);
	}

	public void HideLoaingDialog(){
		loadingDialog.gameObject.SetActive(false);
	}

	public void CloseDialog(){
		UILabel[] dialogs = { startDialog, itemStopDialog, itemUseDialog, nonBuyDialog, buyDialog, tRaceDialog, tCharaSettingDialog, tMokujinDialog, tRepayDialog, topDialog, rDetailDialog, endDialog };
		foreach(UILabel d in dialogs){
			d.gameObject.SetActive(false);
		}
	}

	public void ShowSmoke(Vector3 posi, float scale){
		smoke.transform.position = posi;
		smoke.transform.setScaleXYZ(scale);
		smoke.Emit(1);
		SingletonMonoBehaviourFast<GameManager>.Instance.SmokeSE();
	}

	public void ShowDebtSmoke(){
		ShowSmoke(debtPosi.position, 5f);
	}

	public void ShowBigCenterSmoke(){
		ShowSmoke(Vector3.zero, 9f);
	}

	public void ShowMoneyEffect(Vector3 vec, int money){
		knockMoney.transform.position = vec;
		knockMoney.showEffect(money);
	}

	/// <summary>
	/// When the special cut-in has played, the special attack starts.
	/// </summary>
	public void ShowCutIn(){
		SingletonMonoBehaviourFast<GameManager>.Instance.CutInSE();
		PlayCutIn(cutIn, "cutIn");
	}

	/// <summary>
	/// When the enemy-attack cut-in has played, the attack starts.
	/// </summary>
	public void ShowEACutIn(){
		SingletonMonoBehaviourFast<GameManager>.Instance.FeverInSE();
		PlayCutIn(eaCutIn, "eaCutIn");
	}

	public void EndEACutIn(){
		PlayCutIn(eaEndCutIn, "eaEndCutIn");
	}

	private void PlayCutIn(Animation anime, string clip){
		anime.gameObject.SetActive(true);
		anime.Play(clip);
		StartCoroutine("CutInEnd", anime);
	}

	private IEnumerator CutInEnd(Animation anime){
		while(anime.isPlaying){
			yield return new WaitForEndOfFrame();
		}
		anime.gameObject.SetActive(false);
		if(anime == cutIn){
			SingletonMonoBehaviourFast<GameManager>.Instance.objManager.OnSPAttack();
		}else if(anime == eaCutIn){
			SingletonMonoBehaviourFast<GameManager>.Instance.objManager.StartEnemyAttack();
		}
	}
}
