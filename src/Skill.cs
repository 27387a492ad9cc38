/*
 * Picks the equipped skill from a single row where each child of grid is one slot. Selection is
 * gated only by level through Release, with no purchase lock, and OnSetSkill commits the choice to
 * GameManager.ChangeSkill.
 */
using UnityEngine;

public class Skill : MonoBehaviour {

	[SerializeField] private bool debug;
	[SerializeField] private Transform grid;
	[SerializeField] private int selectNum;
	[SerializeField] private int tempLv;
	//選択中のマーク
    [SerializeField]
    private Transform select;
	//装着中のマーク
    [SerializeField]
    private Transform selected;

	//各アクセサリーに対応するロックマーク
    [SerializeField]
    private GameObject[] Locks;
    //各装飾品に対応するレベル制限のマーク
    [SerializeField]
    private GameObject[] Limits;
    //各装飾品の解禁に必要なレベル
    [SerializeField]
    private int[] LimitLv;
	[SerializeField] private int Release;

	//各アクセサリーの詳細
    [SerializeField]
    [Multiline]
    private string[] detail;
    //アクセサリー詳細表示ラベル
    [SerializeField]
    private UILabel detailLabel;
	
	// Use this for initialization
	void Start () {
		selectNum = GameManager.Instance.mySkill;
		detailLabel.text = detail[selectNum];
		
		// selectNum indexes grid's children directly, unlike the paged pickers.
		setMarkPosition(select,grid.GetChild(selectNum));
		setMarkPosition(selected,select);
		// Runs after the marks are placed; index 0 gets no digits, and LimitLv 12 gives ones
		// suffix 2 and tens suffix 1.
		for(int i = 1;i < Limits.Length;i ++){
			Limits[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] % 10;
			Limits[i].transform.GetChild(1).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] / 10;
		}
	}
	
	/// <summary>
	/// Unity calls this before Start on first enable, so Release can rise before the limit digits
	/// are filled.
	/// </summary>
	void OnEnable () {
		//レベル変更が起こっていた場合
		if(tempLv != GameManager.Instance.myLevel){
			tempLv = GameManager.Instance.myLevel;
			int nextRelease = 0;
			// Counts thresholds met; LimitLv {1,3,8} at level 5 gives 2.
			foreach(int lv in LimitLv){
				if(tempLv >= lv){
					nextRelease ++;
				}
			}
			//制限解除マークの削除
			if(Release < nextRelease){
				// Hides only the marks newly passed, from the old Release up.
				for(int i = Release;i < nextRelease;i ++){
					Limits[i].SetActive(false);
					Debug.Log("Accessroy Limit Release : " + i);
				}
				
				Release = nextRelease;
			}
			
		}else{
			Debug.Log("Same LeveL");
		}
		
	}
	
	//アクセサリー選択
    //SelectButtonのOnClickから呼ばれる
	public void OnSelectSkill(Transform tr,string num){
		int tempNum = int.Parse(num);

		//ロック確認
		//debug時はすべて確認可能
		if(!debug){
			//レベルの確認
			if(Release <= tempNum){
				Debug.Log("Skill LeveL Limit");
				return;
			}
		}

		//アクセサリー選択の更新
		if(selectNum == tempNum){
			return;
		}
		selectNum = tempNum;

		select.positionX(tr.position.x);
		detailLabel.text = detail[selectNum];
	}
	
	//アクセサリー装着
    //ArmButtonのOnClickから呼ぶ
	public void OnSetSkill(){
		// The equipped mark jumps to the selection mark's x before the choice is sent on.
		setMarkPosition(selected,select);
		GameManager.Instance.ChangeSkill(selectNum);
	}
	
	private void setMarkPosition(Transform mark,Transform parent){
		mark.positionX(parent.position.x);
	}
}
