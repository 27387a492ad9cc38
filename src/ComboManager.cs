using UnityEngine;

/// <summary>
/// Counts knocks in a row. When no knock comes for comboTime the chain ends and its bonus is paid.
/// </summary>
public class ComboManager : MonoBehaviour
{
	[SerializeField]
	private int count;
	[SerializeField]
	private float comboTime = 2f;
	[SerializeField]
	private GameObject comboObj;
	[SerializeField]
	private UISprite combo1;
	[SerializeField]
	private UISprite combo10;

	public void combo(){
		count++;
		comboObj.SetActive(true);
		combo1.spriteName = "game_conbo_" + (count % 10).ToString();
		combo10.spriteName = "game_conbo_" + (count / 10 % 10).ToString();
		CancelInvoke("ComboEnd");
		Invoke("ComboEnd", comboTime);
	}

	private void ComboEnd(){
		Debug.Log("COMBO : " + count);
		comboObj.SetActive(false);
		SingletonMonoBehaviourFast<GameManager>.Instance.addComboBonusCurrencyFree(count);
		count = 0;
	}
}
