using UnityEngine;

/// <summary>
/// The debt board on the home screen: the debt left in digit sprites, or in clear mode the total
/// offered.
/// </summary>
public class DebtManager : MonoBehaviour
{
	[SerializeField]
	private bool clearFlag;
	[SerializeField]
	private UISprite[] debtNumSP;
	[SerializeField]
	private GameObject comma1;
	[SerializeField]
	private GameObject comma2;
	[SerializeField]
	private UISprite title;

	void Start () {
		if( SingletonMonoBehaviourFast<GameManager>.Instance.clearFlag ){
			ClearMode();
		}else{
			setDebtNum();
		}
	}

	public void ClearMode(){
		clearFlag = true;
		title.spriteName = "game_bg_debt_hounou";
		setDebtNum();
	}

	public void setDebtNum(){
		string s = clearFlag ? SingletonMonoBehaviourFast<GameManager>.Instance.nowSave.ToString() : SingletonMonoBehaviourFast<GameManager>.Instance.getDebt().ToString();
		Debug.Log( "DEBT : " + s );
		// As in RepayManager, debtNumSP[0] shows the ones digit and unused slots become blank.
		int n = s.Length - 1;
		comma1.SetActive( n > 5 );
		comma2.SetActive( n > 2 );
		foreach( UISprite u in debtNumSP ){
			if( n >= 0 ){
				u.spriteName = "game_bg_debt_" + s[n];
				n--;
			}else{
				u.spriteName = "clear";
			}
		}
	}
}
