/*
 * Shows a two-page character book whose arrows and page counter follow the same centering pattern
 * as the pickers. On each enable, unlocked entries get their character sprite, and a selection
 * opens the detail view through stManager.
 */
using System;
using UnityEngine;

public class Book : MonoBehaviour {

	[SerializeField] private int pageMax;
	[SerializeField] private UIScrollView scroll;
	[SerializeField] private UICenterOnChild grid;
	[SerializeField] private GameObject arrowL,arrowR;

    //最後にセンターにあったページの名前
	[SerializeField] private string tempCenter;
    //現在左から何個目のページを見ているか
	[SerializeField] private int tempNum;

	[SerializeField] private UISprite[] charaSP;
	[SerializeField] private int[] correspNum;

	

	// Use this for initialization
	void Start () {
		// Highest page index, used by OnRight as its stop.
		pageMax = grid.transform.childCount - 1;
		grid.onFinished = OnScrollFinished;
	}
	
	void OnEnable () {
		for(int i = 0;i < GameManager.Instance.bookLocks.Length;i ++){
			// A false flag means unlocked; locked entries keep whatever sprite they already show.
			if(!GameManager.Instance.bookLocks[i]){
				// correspNum maps book slot to sprite number, padded to two digits, so 7 becomes
				// zukan_dialog_chara07.
				charaSP[i].spriteName = string.Format("zukan_dialog_chara{0:d2}",correspNum[i]);
			}
		}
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

        // Only pages "0" and "1" update tempNum and the arrows.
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
	
	public void OnSelect(string num){
		// The button's string is passed on unparsed.
		GameManager.Instance.stManager.DetailUIOpen(num);
	}
}
