/*
 * Switches between three tabs. The open tab's content is shown and its collider disabled so it
 * cannot be pressed again, while the previous tab is restored. Enum values double as array
 * indices: weapon, accessory and skill are 0 to 2, and none is 3.
 */
using UnityEngine;

public class TabManager : MonoBehaviour {
	public enum mainTabs{
		weapon,
		accessory,
		skill,
		none
	};
	[SerializeField]
	public mainTabs mTabs;
	[SerializeField]
	private GameObject[] tObjects;
	[SerializeField]
	private BoxCollider[] tBoxs;
	[SerializeField]
	private UIButton[] tBtns;
	[SerializeField]
	private UISprite text;


	void Start () {
		if( SingletonMonoBehaviourFast<GameManager>.Instance.clearFlag ){
			ClearMode();
		}
	}

	public void ClearMode(){
		text.spriteName = "game_button_hensai_font_hounou";
	}

	public void OnWeapon(){
		OnTabOpen( mainTabs.weapon );
	}

	public void OnAccessory(){
		OnTabOpen( mainTabs.accessory );
	}

	public void OnSkill(){
		OnTabOpen( mainTabs.skill );
	}



	private void OnTabOpen( mainTabs tab ){
		// Pressing the open tab does nothing. A value of none means no tab was open yet.
		if( mTabs == tab ){
			return;
		}
		if( mTabs != mainTabs.none ){
			tBoxs[(int)mTabs].enabled = true;
			tBtns[(int)mTabs].OnEnabled();
			tObjects[(int)mTabs].SetActive( false );
		}

		mTabs = tab;
		tBoxs[(int)tab].enabled = false;
		tBtns[(int)tab].OnEnabled();
		tObjects[(int)tab].SetActive( true );
	}

	public void UpdateTabUI( bool tabs ){
		if( tabs ){
			tObjects[(int)mTabs].SendMessage( "AnLockConfirm" );
		}else{
			// Uses the entry at index 3, so tObjects needs four entries.
			tObjects[(int)mainTabs.none].SendMessage( "AnLockConfirm" );
		}
	}
}
