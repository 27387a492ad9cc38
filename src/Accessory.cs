/*
 * Runs the accessory picker, laid out as scrollable pages of three slots each. Start reads the
 * equipped index from GameManager, places both marks and fills the level-limit digits. OnEnable
 * hides limit marks as the player's level rises and raises Release to match. A click is refused
 * while its index is not below Release (index 5 excepted) or while GameManager's lock flag for it
 * is set, which opens a purchase confirmation instead. OnSetAccessory commits the choice, and the
 * arrow buttons and the scroll callback keep tempNum and the arrows in step with the centered
 * page.
 */
using System;
using UnityEngine;

public class Accessory : MonoBehaviour {

	[SerializeField] private bool debug;
	[SerializeField] private int pageMax;
	
	[SerializeField] private int tempLv;
	
	[SerializeField] private UIScrollView scroll;
	[SerializeField] private UICenterOnChild grid;
	
	[SerializeField] private GameObject arrowL,arrowR;

	//ハンゾウ限定アクセサリー用
	[SerializeField] private GameObject hanzoAccessory;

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
		selectNum = GameManager.Instance.myAccessory;
		// Highest page index; with two page children this is 1, which is where OnRight stops.
		pageMax = grid.transform.childCount - 1;
		// Registering here makes OnScrollFinished run whenever centering settles, including after
		// OnLeft and OnRight.
		grid.onFinished = OnScrollFinished;

		// Index 0 is skipped, so its limit mark gets no digits; child 0 shows the ones digit and
		// child 1 the tens, so LimitLv 15 gives suffixes 5 and 1.
		for(int i = 1;i < Limits.Length;i ++){
			Limits[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] % 10;
			Limits[i].transform.GetChild(1).GetComponent<UISprite>().spriteName = "accessory_icon_lvlimit_" + LimitLv[i] / 10;
		}

		AnLockConfirm();
		
		detailLabel.text = detail[selectNum];

		// Three slots per page: selectNum 4 maps to page child 1, slot child 1, and both marks
		// start at that slot's x.
		setMarkPosition(select,grid.transform.GetChild(selectNum / 3).GetChild(selectNum % 3));
		setMarkPosition(selected,select);
	}

	//各装飾用ロックの解除
	public void AnLockConfirm(){
		// Locks needs at least as many entries as accessoryLocks, since each flag indexes it.
		for(int i = 0;i < GameManager.Instance.accessoryLocks.Length;i ++){
			if(debug){
				Locks[i].SetActive(false);
			}else{
				Locks[i].SetActive(GameManager.Instance.accessoryLocks[i]);
			}
		}
	}
	
	void OnEnable () {
		//レベル変更が起こっていた場合
		if(tempLv != GameManager.Instance.myLevel){
			tempLv = GameManager.Instance.myLevel;
			// Counts the thresholds the level meets; with LimitLv {0,5,10,20} and level 10,
			// nextRelease is 3.
			int nextRelease = 0;
			foreach(int lv in LimitLv){
				if(tempLv >= lv){
					nextRelease ++;
				}
			}
			//制限解除マークの削除
			if(Release < nextRelease){
				// Release only grows: marks from the old Release up to nextRelease - 1 are hidden,
				// so going from Release 1 to 3 hides indices 1 and 2.
				for(int i = Release;i < nextRelease;i ++){
					Limits[i].SetActive(false);
					Debug.Log("Accessroy Limit Release : " + i);
				}
				
				Release = nextRelease;
			}
			
		}else{
			Debug.Log("Same LeveL");
		}
		
		//ストーリー解放
		if(GameManager.Instance.storyNum >= 9){
			hanzoAccessory.SetActive(true);
			// Once storyNum reaches 9, hanzoAccessory is shown and slot 5's lock mark follows its
			// flag again, overriding any debug hiding.
			Locks[5].SetActive(GameManager.Instance.accessoryLocks[5]);
		}
	}
	
	//アクセサリー選択
    //SelectButtonのOnClickから呼ばれる
	public void OnSelectAccessory(Transform tr,string num){
		// This local shadows the page-index field of the same name; int.Parse throws on text that
		// is not a number.
		int tempNum = int.Parse(num);

		//ロックの確認
		//debug時はすべて装着可能
		if(!debug){
			//レベルの確認
			if(Release <= tempNum && tempNum != 5){
				Debug.Log("Accessory LeveL Limit");
				return;
			}
			
			if(GameManager.Instance.accessoryLocks[tempNum]){
				// A locked slot opens the purchase confirmation instead of being selected.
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
	public void OnSetAccessory(){
		// Only here do the equipped mark and GameManager change; OnSelectAccessory alone moves
		// just the selection mark and detail text.
		setMarkPosition(selected,select);
		GameManager.Instance.ChangeAccessory(selectNum);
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
        
        // Same page as last time, so tempNum and the arrows stay as they are.
        if(tempCenter.Equals(strName)) {
            return;
        }

        tempCenter = strName;

        // Only pages named "0" and "1" are handled; any other centered name leaves tempNum and the
        // arrows untouched.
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
