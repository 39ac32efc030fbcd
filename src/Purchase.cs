/*
 * Bundles a purchase identifier with success, failure and optional cancel callbacks, all fixed at
 * construction and exposed only through read-only properties.
 */
using System;

public class Purchase
{
	private PurchaseIDType _purchaseID;
	private Action _successPurchaseCallback;
	private Action _canceledPurchaseCallback;
	private Action _failedPurchaseCallback;

	public PurchaseIDType PurchaseID
	{
		get { return _purchaseID; }
	}

	public Action SuccessPurchaseCallback
	{
		get { return _successPurchaseCallback; }
	}

	public Action CanceledPurchaseCallback
	{
		get { return _canceledPurchaseCallback; }
	}

	public Action FailedPurchaseCallback
	{
		get { return _failedPurchaseCallback; }
	}

	/// <summary>
	/// This constructor leaves the cancel callback null, so readers must check
	/// CanceledPurchaseCallback before invoking it.
	/// </summary>
	public Purchase(PurchaseIDType purchaseID,  Action successCallback, Action failedCallback)
	{
		_successPurchaseCallback = successCallback;
		_failedPurchaseCallback = failedCallback;
		_purchaseID = purchaseID;
	}

	public Purchase(PurchaseIDType purchaseID, Action successCallback, Action failedCallback, Action canceledCallback)
	{
		_successPurchaseCallback = successCallback;
		_failedPurchaseCallback = failedCallback;
		_canceledPurchaseCallback = canceledCallback;
		_purchaseID = purchaseID;
	}
}
