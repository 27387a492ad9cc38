/*
 * Runs the shop screen: three pages navigated by arrow buttons and scroll centering, a label
 * showing the consumable-item count refreshed on every enable, and four purchase buttons whose
 * colliders are turned off once bought. The arrow and page logic matches the other paged screens
 * but handles a middle page.
 */
using System;
using UnityEngine;

public class Shop : MonoBehaviour {

	[SerializeField] private int pageMax;
	[SerializeField] private UIScrollView scroll;
	[SerializeField] private UICenterOnChild grid;
	[SerializeField] private GameObject arrowL,arrowR;

    //最後にセンターにあったページの名前
	[SerializeField] private string tempCenter;
    //現在左から何個目のページを見ているか
	[SerializeField] private int tempNum;

    //個数表示
    [SerializeField] private UILabel count;
    
    //課金Btn
    [SerializeField] private UIButton nonConsumeBtn1;
    [SerializeField] private UIButton nonConsumeBtn2;
    [SerializeField] private UIButton nonConsumeBtn3;
    [SerializeField] private UIButton nonConsumeBtn4;
    
    [SerializeField] private BoxCollider nonConsumeBox1;
    [SerializeField] private BoxCollider nonConsumeBox2;
    [SerializeField] private BoxCollider nonConsumeBox3;
    [SerializeField] private BoxCollider nonConsumeBox4;

    //課金ボタン１用
    public void OnBuyLockItem1(){
        // Turning the collider off stops further clicks on this button; OnEnabled then refreshes
        // it.
        nonConsumeBox1.enabled = false;
        nonConsumeBtn1.OnEnabled();
    }
    //課金ボタン2用
    public void OnBuyLockItem2(){
        nonConsumeBox2.enabled = false;
        nonConsumeBtn2.OnEnabled();
    }
    //課金ボタン3用
    public void OnBuyLockItem3(){
        nonConsumeBox3.enabled = false;
        nonConsumeBtn3.OnEnabled();
    }
    //課金ボタン4用
    public void OnBuyLockItem4(){
        // Item 4 disables all four buttons, not just its own.
        nonConsumeBox1.enabled = false;
        nonConsumeBox2.enabled = false;
        nonConsumeBox3.enabled = false;
        nonConsumeBox4.enabled = false;
        nonConsumeBtn1.OnEnabled();
        nonConsumeBtn2.OnEnabled();
        nonConsumeBtn3.OnEnabled();
        nonConsumeBtn4.OnEnabled();
    }

	// Use this for initialization
	void Start () {
		// Highest page index, 2 for three pages.
		pageMax = grid.transform.childCount - 1;
		grid.onFinished = OnScrollFinished;
	}
	
    private void OnEnable() {
        // Refreshes the label so it matches GameManager's count each time the shop is shown.
        UpdateConsumeItemCount();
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
		// Stops at pageMax so GetChild never goes past the last page.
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

        // The middle page "1" shows both arrows; the first hides left and the last hides right.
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
                arrowR.SetActive(true);
                break;
                
            case "2":
				tempNum = 2;
				arrowL.SetActive(true);
                arrowR.SetActive(false);
                break;
        }
    }

	public void UpdateConsumeItemCount(){
        // Writes consumeItem as plain text with no formatting.
        count.text = GameManager.Instance.consumeItem.ToString();
	}
}
