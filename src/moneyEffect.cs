using UnityEngine;

/// <summary>
/// Shows the amount gained for a moment.
/// </summary>
public class moneyEffect : MonoBehaviour
{
	[SerializeField]
	private UILabel moneyLabel;
	[SerializeField]
	private float showTime = 1.5f;

	public void showEffect(int money){
		moneyLabel.text = "+" + money.ToString("#,0");
		moneyLabel.gameObject.SetActive(true);
		CancelInvoke("hideEffect");
		Invoke("hideEffect", showTime);
	}

	private void hideEffect(){
		moneyLabel.gameObject.SetActive(false);
	}
}
