using UnityEngine;

/// <summary>
/// Offers a gift pack; confirming buys it, and once it is bought it is marked got and the handler
/// set by SetOnGiftGotHandler is called.
/// </summary>
public class GiftDialogController : DialogCommonController
{
    private ShopInfo shopInfo;
    private AbstractController parentController;
    private UIEventListener.VoidDelegate delGiftGot;

    public void Init(ShopInfo info, AbstractController parent, UIEventListener.VoidDelegate close)
    {
        shopInfo = info;
        parentController = parent;
        Init(info.BuyInfo.Name, info.BuyInfo.Desc + "\n" + ComponentConstant.GetPriceText(info.BuyInfo), null, close, null, null);
    }

    public void SetOnGiftGotHandler(UIEventListener.VoidDelegate handler)
    {
        delGiftGot = handler;
    }

    protected override void Confirm(GameObject button)
    {
        base.Confirm(button);
        BuyInfoModel.Buy(shopInfo.BuyInfo, parentController, OnBought);
    }

    void OnBought(string msg)
    {
        shopInfo.IsGot = true;
        ToastWidget.Toast(msg);
        if (delGiftGot != null)
        {
            delGiftGot(gameObject);
        }
    }
}
