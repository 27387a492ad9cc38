// Stand-in for the in-app billing plug-in. No store is reached and it answers unpaid: no product
// is purchased, a purchase ends its flow unsuccessful, and restore restores nothing. Only a
// test's own call (MarkPaidForTest) may mark a product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseIOSFeaturePreview : MonoBehaviour { }

public class UM_InAppProduct
{
	public string id;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;
	public override string ToString() { return isSuccess ? "connected" : "not connected"; }
}

public class UM_InAppPurchaseManager
{
	private static readonly HashSet<string> paid = new HashSet<string>();
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

	public static UM_InAppPurchaseManager instance { get; } = new UM_InAppPurchaseManager();
	public static UM_InAppPurchaseManager Instance { get { return instance; } }

	public static void MarkPaidForTest(string productId) { paid.Add(productId); }

	internal static void Reset()
	{
		paid.Clear();
		OnPurchaseFlowFinishedAction = null;
		OnBillingConnectFinishedAction = null;
	}

	public void Init()
	{
		if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
	}

	public bool IsProductPurchased(string productId) { return paid.Contains(productId); }

	public void Purchase(string productId)
	{
		Console.WriteLine("[billing] purchase " + productId + (paid.Contains(productId) ? ": paid" : ": not paid"));
		if (OnPurchaseFlowFinishedAction != null)
			OnPurchaseFlowFinishedAction(new UM_PurchaseResult { isSuccess = paid.Contains(productId), product = new UM_InAppProduct { id = productId } });
	}
}

public class IOSInAppPurchaseManager
{
	public static IOSInAppPurchaseManager instance { get; } = new IOSInAppPurchaseManager();
	public void restorePurchases() { Console.WriteLine("[billing] restore: nothing to restore"); }
}
