/*
 * Mirrors the accessory picker for equipment: the equipped index comes from GameManager.myMokujin,
 * is committed through ChangeMokujin, and lock state comes from equipLocks. Unlike that picker,
 * every index is level-checked with no exception, and AnLockConfirm runs last in Start, after the
 * marks are placed.
 */
using System;
using UnityEngine;

public class Equip : MonoBehaviour {

	[SerializeField] private bool debug;
	[SerializeField] private int pageMax;
	
	[SerializeField] private int tempLv;
	
	[SerializeField] private UIScrollView scroll;
	[SerializeField] private UICenterOnChild grid;
	
	[SerializeField] private GameObject arrowL,arrowR;

    //最後にセンターにあったページの名前
	[SerializeField] private string tempCenter;
    //現在左から何個目のページを見ているか
	[SerializeField] private int tempNum;

    //現在選択している装飾
	[SerializeField] private int selectNum;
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
		selectNum = GameManager.Instance.myMokujin;
		// Highest page index; two pages give 1.
		pageMax = grid.transform.childCount - 1;
		grid.onFinished = OnScrollFinished;

		// Index 0 gets no digits; LimitLv 23 gives ones suffix 3 on child 0 and tens suffix 2 on
		// child 1.
		for(int i = 1;i < Limits.Length;i ++){
			Limits[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] % 10;
			Limits[i].transform.GetChild(1).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] / 10;
		}
		
		detailLabel.text = detail[selectNum];

		// Slots sit three to a page, so selectNum 5 is page 1, slot 2.
		setMarkPosition(select,grid.transform.GetChild(selectNum / 3).GetChild(selectNum % 3));
		setMarkPosition(selected,select);
		AnLockConfirm();
	}

	//各装飾用ロックの解除
	public void AnLockConfirm(){
		// In debug every lock mark is hidden; otherwise each follows its equipLocks flag, and
		// Locks must be at least as long.
		for(int i = 0;i < GameManager.Instance.equipLocks.Length;i ++){
			if(debug){
				Locks[i].SetActive(false);
			}else{
				Locks[i].SetActive(GameManager.Instance.equipLocks[i]);
			}
		}
	}
	
	void OnEnable () {
		//レベル変更が起こっていた場合
		if(tempLv != GameManager.Instance.myLevel){
			tempLv = GameManager.Instance.myLevel;
			// With LimitLv {0,3,6} and level 4, two thresholds are met, so nextRelease is 2.
			int nextRelease = 0;
			foreach(int lv in LimitLv){
				if(tempLv >= lv){
					nextRelease ++;
				}
			}
			//制限解除マークの削除
			if(Release < nextRelease){
				// Hides only the newly passed marks, from the old Release up, and Release never
				// drops.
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
	public void OnSelectEquip(Transform tr,string num){
		// Local page-unrelated index; int.Parse throws on non-numeric text.
		int tempNum = int.Parse(num);

		//ロックの確認
		//debug時はすべて装着可能
		if(!debug){
			//レベルの確認
			if(Release <= tempNum){
				Debug.Log("Equip LeveL Limit");
				return;
			}
			
			// A locked but level-cleared slot goes to the purchase confirmation instead of being
			// selected.
			if(GameManager.Instance.equipLocks[tempNum]){
				Debug.Log("No Money Equip Release");
				GameManager.Instance.confirmBuyItem(tempNum,true);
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
	public void OnSetEquip(){
		// Commits the pending selection: the equipped mark moves to the selection mark's x and
		// GameManager is told.
		setMarkPosition(selected,select);
		GameManager.Instance.ChangeMokujin(selectNum);
	}
	
	private void setMarkPosition(Transform mark,Transform parent){
		mark.positionX(parent.position.x);
	}
	
	//左ボタンを押されたら
	public void OnLeft(){
		if(tempNum == 0){
			return;
		}
		tempNum --;
		
		grid.CenterOn(grid.transform.GetChild(tempNum));
	}
	
	//右ボタンを押されたら
	public void OnRight(){
		if(tempNum == pageMax){
			return;
		}
		
		tempNum ++;

		grid.CenterOn(grid.transform.GetChild(tempNum));
	}
	
	//ScrollEnd
    private void OnScrollFinished() {
        var strName = grid.centeredObject.name;
        
        if(tempCenter.Equals(strName)) {
            return;
        }

        tempCenter = strName;

        // Only pages "0" and "1" are recognised; others leave tempNum unchanged.
        switch (strName)
        {
            case "0":
				tempNum = 0;
				arrowL.SetActive(false);
                arrowR.SetActive(true);
                break;

            case "1":
				tempNum = 1;
				arrowL.SetActive(true);
                arrowR.SetActive(false);
                break;
        }
    }
}
