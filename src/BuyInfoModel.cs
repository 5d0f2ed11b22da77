/*
 * Runs one purchase at a time through static state. Buy records the item, the caller and the
 * callbacks. It then either hands a real-money item straight to Pay or goes through BuyConfirm,
 * which deducts coins or also calls Pay. Every outcome ends in BuyConfirmResult, which grants the
 * item and calls the success callback, or sends a failure to a cancel or a dialog. When coins run
 * short, the flow buys a suggested coin pack as a nested Buy and, once coins cover the cost,
 * re-runs the original item, while the *Original fields keep the caller's request across those
 * nested calls.
 */
using System;
using UnityEngine;
using System.Text;

public class BuyInfoModel
{
    /// <summary>
    /// Coin pack suggested for the current shortfall; BuyConfirmResult and ShowDialogLackCoinAgain
    /// set it, and BuyLackCurrencyConfirm buys it.
    /// </summary>
    private static ShopInfo shopInfo;
    /// <summary>
    /// Item currently being paid for; during a nested coin-pack purchase this is the pack, not the
    /// item the caller asked for.
    /// </summary>
    private static BuyInfo buyInfo;
    private static AbstractController parentController;
    private static Constant.VoidStringDelegate delAfterSuccess;
    private static UIEventListener.VoidDelegate delAfterFail;
    /// <summary>
    /// Reset to 0 by each outer Buy and incremented each time BuyItemEnough re-runs the original
    /// item.
    /// </summary>
    private static int enoughTime = 0;
    /// <summary>
    /// True once a bought coin pack still did not cover the cost; while set, another coin shortage
    /// buys the suggested pack directly instead of showing the first shortage dialog.
    /// </summary>
    private static bool lackAgain = false;


    /// <summary>
    /// Snapshot of the caller's request, taken only when isInnerBuy is false, so nested Buy calls
    /// for coin packs can overwrite the fields above and still return to this item and these
    /// callbacks.
    /// </summary>
    private static BuyInfo buyInfoOriginal;
    private static Constant.VoidStringDelegate delAfterSuccessOriginal;
    private static UIEventListener.VoidDelegate delAfterFailOriginal;


    /// <summary>
    /// Pass isInnerBuy as true only for purchases started inside this class; an outer call resets
    /// the retry state and replaces the snapshot, and because all state is static it takes over any
    /// chain still in progress.
    /// </summary>
    public static void Buy(BuyInfo info, AbstractController parent, Constant.VoidStringDelegate delAfterSuccessNew, UIEventListener.VoidDelegate delAfterFailNew = null, bool isInnerBuy = false)
    {
        Adunion4Unity.Instance.plusLog("BuyInfoModel.Buy,id== "+info?.Id);
        buyInfo = info;
        parentController = parent;
        delAfterSuccess = delAfterSuccessNew;
        delAfterFail = delAfterFailNew;
        Debug.Log("buyinfo : name :" + info?.Name);

        if (!isInnerBuy)
        {
            enoughTime = 0;
            lackAgain = false;

            buyInfoOriginal = buyInfo;
            delAfterSuccessOriginal = delAfterSuccess;
            delAfterFailOriginal = delAfterFail;

        }

        Debug.Log("delAfterSuccess : " + delAfterSuccess?.Method.ToString() + " , delAfterSuccessOriginal : " + delAfterSuccessOriginal?.Method.ToString());

        // A null item counts as an immediate success with a null message, and nothing is charged.
        if (info == null)
        {
            if (delAfterSuccess != null)
            {
                delAfterSuccess(null);
            }
            return;
        }

        // Real-money items skip the confirm step when the payment layer needs no confirmation
        // dialog; every other case goes through BuyConfirm, where real money also ends in Pay.
        if ((info.TypeCurrency == TypeInfoData.T_RMB) && (!Payment.NeedShowConfirmDialog()))
        {
            Pay();
            return;
        }
        Adunion4Unity.Instance.plusLog("null"); 
        BuyConfirm(null);
    }

    protected static void BuyConfirm(UnityEngine.GameObject button)
    {
        Adunion4Unity.Instance.plusLog("BuyInfoModel.buyConfirm");
        if (GameData.IS_IN_GARAGE && !GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.showFreeCarIcon();
        }
        Debug.Log("Buy Confirm =====================");


		bool isPaySuccess = false;
		int payCode = 0;
        int cost = buyInfo.Currency;

        // SubCountCoin reports whether the balance covered the cost; a failure is tagged
        // -200000000, the code BuyConfirmResult treats as a coin shortage.
        if (buyInfo.TypeCurrency == TypeInfoData.T_COIN)
        {
            isPaySuccess = GameSettings.SubCountCoin(cost);
            if (!isPaySuccess)
            {
                payCode = -200000000;
            }
            else
            {
                UMengConstant.Buy(buyInfo.Name, 1, cost);
            }
        }
        else if (buyInfo.TypeCurrency == TypeInfoData.T_RMB)
        {
            Pay();
            return;
        }
		// Currency types other than coin and real money reach here with isPaySuccess false and
		// payCode 0, which BuyConfirmResult turns into a failure dialog.
		Debug.Log ("isPaySuccess : " + isPaySuccess.ToString ());
		BuyConfirmResult (isPaySuccess, payCode);
    }




	/// <summary>
	/// First shortage dialog: it offers the suggested pack for the original item, confirming buys
	/// it through BuyLackCurrencyConfirm and cancelling reaches the caller's fail callback; it is
	/// parented to the first UIPanel under the parent controller, or to none without one.
	/// </summary>
	private static void ShowDialogLackCoinFirst(BuyInfo orgInfo, ShopInfo suggest)
	{
      Adunion4Unity.Instance.plusLog("BuyInfoModel.ShowDialogLackCoinFirst");
      Adunion4Unity.Instance.HiddenVideoIcon();
		UnityEngine.GameObject panel = null;
		if (parentController != null)
		{
			panel = parentController.gameObject.GetComponentInChildren<UIPanel>().gameObject;
		}
		ComponentConstant.CreateBuyDialog(SceneConstant.CommonController, panel, parentController, GetItemName(orgInfo), orgInfo.Currency, suggest, BuyLackCurrencyConfirm, BuyLackCurrencyCancel, 5);
	}

	private static void ShowDialogLackCoinAgain(BuyInfo orgInfo)
	{
      Adunion4Unity.Instance.plusLog("BuyInfoModel.ShowDialogLackCoinAgain");
      Adunion4Unity.Instance.HiddenVideoIcon();
		UnityEngine.GameObject panel = null;
		if (parentController != null)
		{
			panel = parentController.gameObject.GetComponentInChildren<UIPanel>().gameObject;
		}
		// The description reads the previous shopInfo, the pack just bought, before shopInfo is
		// replaced by a pack sized for the remaining shortfall.
		string desc = orgInfo.Name + string.Format(i18n.GetString(530), shopInfo.GoodAmountOrId);		
		// Example: the item costs 5000 and the balance is 3000, so lackCash is 2000 and
		// GetSuitedShopInfo picks a coin pack for 2000.
		int lackCash = orgInfo.Currency - GameSettings.CountCoin;
        shopInfo = ShopInfoManager.GetSuitedShopInfo(ShopInfoManager.ShopType.SHOP_COIN.ToString(), lackCash);
		// Confirming retries the original item; if coins are still short, BuyConfirmResult sees
		// lackAgain and buys the newly suggested pack without showing a dialog.
		ComponentConstant.CreateBuyDialog(SceneConstant.CommonController, panel, parentController, desc, orgInfo.Currency, shopInfo, ContinueBuyItemConfirm, ContinueBuyItemCancel);
	}

	/// <summary>
	/// Shown for failures with a code other than the two special ones when the original item is not
	/// priced in real money; confirming retries BuyConfirm with the current buyInfo.
	/// </summary>
	private static void ShowDialogLackCoinFailed(int payCode, BuyInfo orgInfo, ShopInfo suggest)
	{
      Adunion4Unity.Instance.plusLog("BuyInfoModel.ShowDialogLackCoinFailed");
      Adunion4Unity.Instance.HiddenVideoIcon();
		UnityEngine.GameObject panel = null;
		if (parentController != null)
		{
			panel = parentController.gameObject.GetComponentInChildren<UIPanel>().gameObject;
		}
        string detail = GetItemName(orgInfo) + string.Format(i18n.GetString(531), payCode);
		ComponentConstant.CreateBuyDialog(SceneConstant.CommonController, panel, parentController, detail, orgInfo.Currency, suggest, BuyConfirm, BuyCancel,               513);
	}

	/// <summary>
	/// Real-money failure dialog that puts the failure code in its text; confirming retries
	/// BuyConfirm, which calls Pay again for a real-money item.
	/// </summary>
	private static void ShowDialogRMBFailed(int payCode, BuyInfo orgInfo)
	{
      Adunion4Unity.Instance.plusLog("BuyInfoModel.ShowDialogRMBFailed");
      Adunion4Unity.Instance.HiddenVideoIcon();
		UnityEngine.GameObject panel = null;
		if (parentController != null)
		{
			panel = parentController.gameObject.GetComponentInChildren<UIPanel>().gameObject;
		}
		string title = i18n.GetString(507);
		string detail = string.Format(i18n.GetString(508), GetItemName(orgInfo), payCode);
		ComponentConstant.CreateDialog(SceneConstant.CommonController, panel, parentController, title, detail, BuyConfirm, BuyCancel);
	}





	/// <summary>
	/// Single end point for every payment attempt, whether it comes from a coin deduction, the
	/// payment callback or PayConfirmResult.
	/// </summary>
	public static void BuyConfirmResult(bool isPaySuccess, int payCode)
	{
		if (isPaySuccess)
		{
			// GetItem grants coins or N2O before the callback is checked, so the item is granted
			// even when no success callback was given.
			string msg = GetItem(buyInfo);

			if (delAfterSuccess != null)
			{
				if (buyInfo.TypeCurrency == TypeInfoData.T_COIN)
				{
					UMengConstant.OnEvent("Exchange", buyInfo.GID.ToString());
				}
				
				delAfterSuccess(msg);
				return;
			}
		}
		else
		{
			if (payCode == -200000000)
			{
				// The shortfall is recomputed from the live balance, and a pack is chosen for it
				// before deciding whether to ask the player.
				int lackCash = buyInfo.Currency - GameSettings.CountCoin;

                shopInfo = ShopInfoManager.GetSuitedShopInfo(ShopInfoManager.ShopType.SHOP_COIN.ToString(), lackCash);
				// After one pack has already fallen short, the next pack is bought without the
				// first-time dialog.
				if (lackAgain)
				{
					BuyLackCurrencyConfirm(null);
				}
				else
				{
					ShowDialogLackCoinFirst(buyInfoOriginal, shopInfo);
				}
				return;

			}
            else if (payCode == -100000000)
            {
                // -100000000 is treated as a cancel and goes straight to the fail callback.
                BuyCancel(null);
            }
			else
			{
				// The dialog follows the original item's currency, not the nested pack's.
				if (buyInfoOriginal.TypeCurrency == TypeInfoData.T_RMB)
				{                    
					ShowDialogRMBFailed(payCode, buyInfoOriginal);					
				}
				else
				{
					ShowDialogLackCoinFailed(payCode, buyInfoOriginal,shopInfo);					
				}
			}
		}
	}


    /// <summary>
    /// A first failed payment can offer a switch of payment plugin before the normal result
    /// handling. FirstPay is set to -1 on both branches, so the offer cannot show again while it
    /// stays -1.
    /// </summary>
    public static void PayConfirmResult(bool isPaySuccess, int payCode)
    {
        if (GameSettings.FirstPay == 1 && Payment.NeedChangePayWay() && Payment.current3rdPayID != 1024 && !isPaySuccess && GameSettings.PayWay == 1)
        {
            GameSettings.FirstPay = -1;
            UnityEngine.GameObject panel = null;
            if (parentController != null)
            {
                panel = parentController.gameObject.GetComponentInChildren<UIPanel>().gameObject;
            }
            ComponentConstant.CreateDialog(SceneConstant.CommonController, panel, parentController, i18n.GetString(277), i18n.GetString(278), ChangePayWay, BuyCancel);
        }
        else
        {
            GameSettings.FirstPay = -1;
            BuyConfirmResult(isPaySuccess, payCode);
        }
    }
    /// <summary>
    /// Switches to the saved payment plugin, sets PayWay to 0 so the switch offer's condition no
    /// longer holds, and retries payment for the current item.
    /// </summary>
    protected static void ChangePayWay(UnityEngine.GameObject obj)
    {
        Payment.SetActivePlugin(ShopInfoManager.savedPayWay);
        GameSettings.PayWay = 0;
        Pay();
    }

    protected static void BuyCancel(UnityEngine.GameObject button)
    {
        Adunion4Unity.Instance.plusLog("BuyInfoModel.BuyCancel");
        if (GameData.IS_IN_GARAGE && !GameData.IS_STORE_OPEN)
        {
            Adunion4Unity.Instance.showFreeCarIcon();
        }
        if (delAfterFail != null)
        {
            delAfterFail(null);
        }
    }





    /// <summary>
    /// Makes sure an object tagged ObjPay exists, instantiating the prefab when the tag lookup
    /// finds none, then starts payment for the current item and registers payCallback for the
    /// result.
    /// </summary>
    private static void Pay()
    {
        if (GameObject.FindGameObjectWithTag("ObjPay") == null)
        {
            UnityEngine.Object.Instantiate(Resources.Load("Prefab/Component/ObjPay")).name = "ObjPay";
        }

        Adunion4Unity.Instance.Pay(buyInfo.Id);

        AdPayCallback.Instance.SetCallback(payCallback);
    }

	/// <summary>
	/// Buys the suggested coin pack as a nested purchase; success goes to BuyLackCurrencySuccess,
	/// while failures still reach the caller's fail callback.
	/// </summary>
	protected static void BuyLackCurrencyConfirm(UnityEngine.GameObject button)
	{
		Debug.Log("Change backup");
		Buy(shopInfo.BuyInfo, parentController, BuyLackCurrencySuccess, delAfterFail, true);
	}

	protected static void BuyLackCurrencySuccess(string msg)
	{
        NewTitleBarInfoWidget.UpdateDataAfterGetReward();
		// With enough coins, clear lackAgain and re-run the original item, whose coin deduction
		// can now succeed.
		if (GameSettings.CountCoin >= buyInfoOriginal.Currency)
		{
			Debug.Log("BuyLackCurrencySuccess : isEnough");
			lackAgain = false;
			BuyItemEnough(null);
			return;
		}
		else
		{
			// On this channel ID a balance that is still short ends the flow: the caller's fail
			// callback runs and a toast reports the coins received.
			if (Payment.GetWMChannelID().Equals("1030"))
			{
				BuyCancel(null);
				ToastWidget.Toast(string.Format(i18n.GetString(462), shopInfo.BuyInfo.ItemCount));
				return;
			}
			// Otherwise mark the repeat shortage and offer another pack for what is still missing.
			lackAgain = true;
			ShowDialogLackCoinAgain(buyInfoOriginal);
		}
	}

	protected static void BuyLackCurrencyCancel(UnityEngine.GameObject button)
	{
		BuyCancel(button);
	}

	/// <summary>
	/// Re-runs the original request with its original callbacks as a nested Buy, so the snapshot
	/// stays intact.
	/// </summary>
	protected static void BuyItemEnough(UnityEngine.GameObject button)
    {
		Debug.Log("Buy item enough");
		enoughTime++;
		Buy(buyInfoOriginal, parentController, delAfterSuccessOriginal, delAfterFailOriginal, true);
    }

	protected static void ContinueBuyItemConfirm(UnityEngine.GameObject button)
    {
		Debug.Log("ContinueBuyItemConfirm lack again");
		Buy(buyInfoOriginal, parentController, delAfterSuccessOriginal, delAfterFailOriginal, true);
    }

	/// <summary>
	/// Uses the caller's original fail callback, not whatever the last nested Buy stored.
	/// </summary>
	protected static void ContinueBuyItemCancel(UnityEngine.GameObject button)
    {
		if (delAfterFailOriginal != null)
        {
			delAfterFailOriginal(null);
        }
    }

    /// <summary>
    /// Display text only, with no side effects: coin and N2O items show their count in a localized
    /// format, and other types use Name.
    /// </summary>
    public static string GetItemName(BuyInfo info)
    {
        Debug.Log("Get item");

        switch (info.TypeItem)
        {
            case TypeInfoData.T_COIN:
                return string.Format(i18n.GetString(459), info.ItemCount);
            case TypeInfoData.T_N2O:
                return string.Format(i18n.GetString(463), info.ItemCount);
            default:
                return info.Name;
        }
    }

	/// <summary>
	/// Grants the purchased item and returns the message for the success callback; only coin and
	/// N2O are added here, and other types just return Desc.
	/// </summary>
	public static string GetItem(BuyInfo info)
    {
        Debug.Log("Get item");

        switch (info.TypeItem)
        {
            case TypeInfoData.T_COIN:
                GameSettings.AddCountCoin(info.ItemCount);
                return string.Format(i18n.GetString(462), info.ItemCount);
            case TypeInfoData.T_N2O:
                GameSettings.AddCountN2O(info.ItemCount);
                return string.Format(i18n.GetString(466), info.ItemCount);
            default:
                return info.Desc;
        }
    }


    /// <summary>
    /// Returns the item now in payment, which is the pack during a nested coin-pack purchase.
    /// </summary>
    public static BuyInfo getCurrentPayInfo()
    {
        return buyInfo;
    }

    /// <summary>
    /// Every payment result is forwarded with code 0, so a failure here shows a failure dialog and
    /// never takes the shortage or cancel paths.
    /// </summary>
    private static void payCallback(bool isSuc)
    {
        BuyInfoModel.BuyConfirmResult(isSuc, 0);
    }


}
