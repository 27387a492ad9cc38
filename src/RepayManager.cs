/*
 * Shows a target amount as digit sprites and lets the player enter an amount of money to pay
 * against it. In normal mode the target is the next repayment due; in clear mode it is the saved
 * total, and the entry is saved instead of repaid. After each valid submission the display is
 * refreshed. A one-time tutorial dialog appears the first time the display is set up, tracked
 * through a PlayerPrefs flag.
 */
using UnityEngine;

public class RepayManager : MonoBehaviour {
	[SerializeField]
	private bool initFlag;
	[SerializeField]
	private bool startFlag;
	[SerializeField]
	private bool moneyFlag;
	[SerializeField]
	private UIInput input;
	[SerializeField]
	private int repay;
	[SerializeField]
	private int nextRepay;
	[SerializeField]
	private int nowMoney;

    [SerializeField]
	private UISprite[] repayNumSP;
    [SerializeField]
    private GameObject comma1;
	[SerializeField]
	private GameObject comma2;

    [SerializeField]
    private GameObject rankBtn;
	[SerializeField]
	private GameObject nextStoryLabel;

	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UILabel inputLabel;
	[SerializeField]
	private UILabel saveLabel;


	void Start () {
		startFlag = true;
		// A stored 0, or no key at all, means the tutorial dialog has not been shown yet.
		initFlag = PlayerPrefs.GetInt( "PlayerPrefsRepayTuto" , 0 ) == 0 ? true : false;
		if( SingletonMonoBehaviourFast<GameManager>.Instance.clearFlag ){
			ClearMode();
		}
		setNextRepayNum();
	}

	public void ClearMode(){
		title.text = "お金を奉納してランキングを競おう！";
		inputLabel.text = "タップして奉納する金額を入力してください";
		saveLabel.text = "奉納";
		nextStoryLabel.SetActive( false );
		rankBtn.SetActive( true );
	}

    void OnEnable () {
		// Startの前にOnEnableが呼ばれているので
	    if( !startFlag ){
			return;
		}
		setNextRepayNum();
	}

	public void setNextRepayNum(){
		string s;
		if( SingletonMonoBehaviourFast<GameManager>.Instance.clearFlag ){
			nowMoney = SingletonMonoBehaviourFast<GameManager>.Instance.getCurrencyFree();
			moneyFlag = true;
			s = SingletonMonoBehaviourFast<GameManager>.Instance.nowSave.ToString();
		}else{
			nextRepay = SingletonMonoBehaviourFast<GameManager>.Instance.getNextRepay();
			nowMoney = SingletonMonoBehaviourFast<GameManager>.Instance.getCurrencyFree();
			// moneyFlag picks the smaller cap for input. With nextRepay 5000 and 3000 held, the
			// cap is the money held; with 8000 held, the cap is 5000.
			moneyFlag = nowMoney <= nextRepay ? true : false;
			s = nextRepay.ToString();
		}

		// Digits are read from the last character, so the first sprite shows the ones digit.
		// Sprites past the number's length get the "clear" sprite.
		int n = s.Length - 1;
		setComma( n );
		foreach( UISprite u in repayNumSP ){
			if( n >= 0 ){
				u.spriteName = "game_bg_debt_" + s[n];
				n--;
			}else{
				u.spriteName = "clear";
			}
		}
		if( initFlag ){
			initFlag = false;
			PlayerPrefs.SetInt( "PlayerPrefsRepayTuto", 1 );
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnTRepayDialog();
		}
	}

	/// <summary>
	/// Takes the index of the last digit. Numbers of 4 to 6 digits (index 3 to 5) show one comma,
	/// and 7 or more digits show both.
	/// </summary>
	private void setComma( int lenght ){
		if( lenght > 5 ){
		    comma1.SetActive( true );
		    comma2.SetActive( true );
		}else if( lenght > 2 ){
		    comma1.SetActive( false );
		    comma2.SetActive( true );
		}else{
		    comma1.SetActive( false );
		    comma2.SetActive( false );
		}
	}

	public void OnChange(){
		var n = input.value;
		if( string.IsNullOrEmpty( n ) ){
			return;
		} else if( moneyFlag ) {
			// An over-large entry is replaced with the cap while the player types.
			if( int.Parse( n ) > nowMoney ) {
				input.value = nowMoney.ToString();
			}
		}else if( int.Parse( n ) > nextRepay ) {
			input.value = nextRepay.ToString();
		}
	}

	public void OnSubmit(){
		var n = input.value;
		if( string.IsNullOrEmpty( n ) ){
			return;
		}

		repay = int.Parse( n );
		// Zero or negative amounts are discarded without calling the GameManager.
		if( repay <= 0 ){
			input.value = null;
			return;
		}

		// clearだけ処理が違う
		if( SingletonMonoBehaviourFast<GameManager>.Instance.clearFlag ){
			SingletonMonoBehaviourFast<GameManager>.Instance.savingCurrencyFree( repay );
		} else {
			SingletonMonoBehaviourFast<GameManager>.Instance.rePaymentCurrencyFree( repay );
		}
		Debug.Log( "REPAY : " + repay );
		repay = 0;
		input.value = null;
		setNextRepayNum();
	}
}
