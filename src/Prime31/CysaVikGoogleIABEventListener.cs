/*
 * Listens to the Prime31 Google billing events and turns an owned ad-removal product into a local
 * flag. Handlers are added in OnEnable and removed in OnDisable, so only an enabled component
 * receives them, and the static events don't keep calling a disabled one. Most handlers only log.
 * The inventory query and a successful purchase both write RemoveADs = 1 to PlayerPrefs, and this
 * code never clears it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Prime31
{
	public class CysaVikGoogleIABEventListener : MonoBehaviour
	{
		void OnEnable()
		{
			// Listen to all events for illustration purposes
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		}


		void OnDisable()
		{
			// Remove all event handlers
			GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		}

		void billingSupportedEvent()
		{
			Debug.Log( "billingSupportedEvent" );
		}

		void billingNotSupportedEvent( string error )
		{
			Debug.Log( "billingNotSupportedEvent: " + error );
		}

		void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
		{
			Debug.Log( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );

			Utils.logObject( purchases );
			Utils.logObject( skus );
			
			// Every returned purchase is checked. Only item_removead in the Purchased state sets
			// the flag; other products or states leave the stored value unchanged.
			foreach(var item in purchases)
			{
			if( item.productId == "item_removead" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
				{
				PlayerPrefs.SetInt("RemoveADs", 1);
				}
			}
		}

		void queryInventoryFailedEvent( string error )
		{
			Debug.Log( "queryInventoryFailedEvent: " + error );
		}

		void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
		{
			// Purchases awaiting verification are only logged; the flag is set only in the success
			// and inventory handlers.
			Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		}

		void purchaseSucceededEvent( GooglePurchase purchase )
		{	
			Debug.Log( "purchaseSucceededEvent: " + purchase );	
			
			// Unlike the inventory check, the purchase state isn't checked here; a success event
			// for item_removead is enough.
			if( purchase.productId == "item_removead" )
				{
				PlayerPrefs.SetInt("RemoveADs", 1);
				}
		}

		void purchaseFailedEvent( string error, int response )
		{
			Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
		}

		void consumePurchaseSucceededEvent( GooglePurchase purchase )
		{
			// Consumption results are only logged, and the flag is not touched.
			Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
		}

		void consumePurchaseFailedEvent( string error )
		{
			Debug.Log( "consumePurchaseFailedEvent: " + error );
		}
	}
}
