/*
 * Connects a store purchase plugin to GameManager. Awake subscribes the purchase-finished and
 * connection handlers. Start calls InitPurcharse, which adds a one-shot connection handler,
 * initializes the plugin, then reapplies each of the four non-consumable products already owned.
 * Buy methods show a loading dialog and start a purchase; OnPurchaseFlowFinishedAction hides it
 * and maps the product id to a GameManager grant.
 */
using UnityEngine;

public class PurcharseManager : BaseIOSFeaturePreview {
	public const string NON_CONSUMABLE_PRODUCT_ID1  = "ninzeni_nonconsume1"; 
	public const string NON_CONSUMABLE_PRODUCT_ID2  = "ninzeni_nonconsume2"; 
	public const string NON_CONSUMABLE_PRODUCT_ID3  = "ninzeni_nonconsume3"; 
	public const string NON_CONSUMABLE_PRODUCT_ID4  = "ninzeni_nonconsume4";
	
	public const string CONSUMABLE_PRODUCT_ID1  = "ninzeni_charge06"; 
	public const string CONSUMABLE_PRODUCT_ID2  = "ninzeni_charge13"; 
	public const string CONSUMABLE_PRODUCT_ID3  = "ninzeni_charge27"; 
	public const string CONSUMABLE_PRODUCT_ID4  = "ninzeni_charge49";

	void Awake(){
		Debug.Log("PurcharseManager : Awake");
		// Subscribing in Awake puts these handlers in place before Start initializes the plugin.
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnConnectFinished;
	}

	// Use this for initialization
	void Start () {
		Debug.Log("PurcharseManager : Start");
		InitPurcharse();
	}
	
	public void InitPurcharse(){
		Debug.Log("PurcharseManager : InitPurcharse");
		// This handler is added on every InitPurcharse call and removes itself after its first
		// result, so each call logs one connection outcome.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
		UM_InAppPurchaseManager.instance.Init();
		// Owned non-consumables trigger the same InitBuyNonConsumeItem calls as a fresh purchase,
		// so ownership is reapplied whenever this method runs.
		if(UM_InAppPurchaseManager.Instance.IsProductPurchased(NON_CONSUMABLE_PRODUCT_ID1)){
			SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem1();
		}
		if(UM_InAppPurchaseManager.Instance.IsProductPurchased(NON_CONSUMABLE_PRODUCT_ID2)){
			SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem2();
		}
		if(UM_InAppPurchaseManager.Instance.IsProductPurchased(NON_CONSUMABLE_PRODUCT_ID3)){
			SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem3();
		}
		if(UM_InAppPurchaseManager.Instance.IsProductPurchased(NON_CONSUMABLE_PRODUCT_ID4)){
			SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem4();
		}
	}

	//##################################################################################
	//# Buy Function
	//##################################################################################
	
	public void BuyItem1() {
		// Sends a "Buy" analytics event before the purchase; among the consumables, only BuyItem1
		// does this.
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Buy");
		GoogleAnalytics.Client.SetEventAction("Consume1");
		GoogleAnalytics.Client.Send();
		BuyItem (CONSUMABLE_PRODUCT_ID1);
	}
	public void BuyItem2() {
		BuyItem (CONSUMABLE_PRODUCT_ID2);
	}
	public void BuyItem3() {
		BuyItem (CONSUMABLE_PRODUCT_ID3);
	}
	public void BuyItem4() {
		BuyItem (CONSUMABLE_PRODUCT_ID4);
	}
	public void BuyNonConsume1() {
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Buy");
		GoogleAnalytics.Client.SetEventAction("NonConsume1");
		GoogleAnalytics.Client.Send();
		BuyItem (NON_CONSUMABLE_PRODUCT_ID1);
	}
	public void BuyNonConsume2() {
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Buy");
		GoogleAnalytics.Client.SetEventAction("NonConsume2");
		GoogleAnalytics.Client.Send();
		BuyItem (NON_CONSUMABLE_PRODUCT_ID2);
	}
	public void BuyNonConsume3() {
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Buy");
		GoogleAnalytics.Client.SetEventAction("NonConsume3");
		GoogleAnalytics.Client.Send();
		BuyItem (NON_CONSUMABLE_PRODUCT_ID3);
	}
	public void BuyNonConsume4() {
		GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
		GoogleAnalytics.Client.SetEventCategory("Buy");
		GoogleAnalytics.Client.SetEventAction("NonConsume4");
		GoogleAnalytics.Client.Send();
		BuyItem (NON_CONSUMABLE_PRODUCT_ID4);
	}
	public void Restore() {
		// Restore calls the iOS purchase manager directly rather than the cross-platform manager
		// used by the other methods.
		IOSInAppPurchaseManager.instance.restorePurchases();
	}

	
	void BuyItem(string productID) {
		Debug.Log ("Try Buy : " + productID);
		Debug.Log ("Billing Loading Start");
		// The dialog shown here is hidden only in OnPurchaseFlowFinishedAction, on success or
		// failure, so it stays up until the plugin reports that the flow finished.
		SingletonMonoBehaviourFast<GameManager>.Instance.dManager.OnLoaingDialog();
		UM_InAppPurchaseManager.instance.Purchase(productID);
	}
	
	void OnConnectFinished(UM_BillingConnectionResult result) {
		if (result.isSuccess) {
			Debug.Log("Billing init Success : " + result);
		} else {
			Debug.Log("Billing init Failed : " + result);
		}
	}
	
	
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
			Debug.Log("Purchase Flow Finish Action ! ");
			Debug.Log ("Billing Loading End");
			SingletonMonoBehaviourFast<GameManager>.Instance.dManager.HideLoaingDialog();
			if(result.isSuccess) {
				Debug.Log("Product " + result.product.id + " purchase Success");
				// An id matching none of the eight constants grants nothing but still sends the
				// success event below.
				switch(result.product.id){
				case CONSUMABLE_PRODUCT_ID1:
					SingletonMonoBehaviourFast<GameManager>.Instance.BuyConsumeItem1();
					break;
				case CONSUMABLE_PRODUCT_ID2:
					SingletonMonoBehaviourFast<GameManager>.Instance.BuyConsumeItem2();
					break;
				case CONSUMABLE_PRODUCT_ID3:
					SingletonMonoBehaviourFast<GameManager>.Instance.BuyConsumeItem3();
					break;
				case CONSUMABLE_PRODUCT_ID4:
					SingletonMonoBehaviourFast<GameManager>.Instance.BuyConsumeItem4();
					break;
				case NON_CONSUMABLE_PRODUCT_ID1:
					// Non-consumables use the same Init methods as the startup check, so a new
					// purchase and an already-owned product take the same path.
					SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem1();
					break;
				case NON_CONSUMABLE_PRODUCT_ID2:
					SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem2();
					break;
				case NON_CONSUMABLE_PRODUCT_ID3:
					SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem3();
					break;
				case NON_CONSUMABLE_PRODUCT_ID4:
					SingletonMonoBehaviourFast<GameManager>.Instance.InitBuyNonConsumeItem4();
					break;
				}
				// The success event carries the product id as its action, separate from the "Buy"
				// event some buy methods send when the purchase starts.
				GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
				GoogleAnalytics.Client.SetEventCategory("BuySuccess");
				GoogleAnalytics.Client.SetEventAction(result.product.id);
				GoogleAnalytics.Client.Send();
			} else {
				Debug.Log("Product " + result.product.id + " purchase Failed");
			}
	}
	
	
	void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		Debug.Log("Billing Connect Finish Action ! ");
		// Unsubscribing here makes this a one-shot handler. OnConnectFinished, added in Awake,
		// stays subscribed for the object's lifetime.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if (result.isSuccess) {
			Debug.Log("Connected : " + result);
		} else {
			Debug.Log("Failed to connect : " + result);
		}
	}
}
