/*
 * Builds one buyable row of the store from a prefab: Create instantiates it under the container,
 * places it 80 units below the row before it, fills the name and price from the offer and hooks a
 * tap to Buy. Buy hands the offer and this row's parent controller to BuyInfoModel with Bought as
 * the callback, which toasts the message and then calls the success callback the caller gave, if
 * any.
 */
using UnityEngine;

/// <summary>
/// One offer of the title bar's store: its name and price; a tap buys it.
/// </summary>
public class ItemNewStoreGoodsWidget : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelPrice;

    private ShopInfo shopInfo;
    private AbstractController parentController;
    private UIEventListener.VoidDelegate delSuccess;

    public static ItemNewStoreGoodsWidget Create(AbstractController parent, GameObject container, ShopInfo info, int index, UIEventListener.VoidDelegate delAfterSuccess)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/Component/ItemNewStoreGoods"));
        go.name = "Goods" + index;
        go.transform.parent = container.transform;
        // Example: index 2 sits at y = -160.
        go.transform.localPosition = new Vector3(0, -80 * index, 0);
        ItemNewStoreGoodsWidget item = go.GetComponent<ItemNewStoreGoodsWidget>();
        item.shopInfo = info;
        item.parentController = parent;
        item.delSuccess = delAfterSuccess;
        item.labelName.text = BuyInfoModel.GetItemName(info.BuyInfo);
        item.labelPrice.text = ComponentConstant.GetPriceText(info.BuyInfo);
        go.GetComponent<LabelButtonWidget>().SetDelegate(item.Buy);
        return item;
    }

    void Buy(GameObject button)
    {
        BuyInfoModel.Buy(shopInfo.BuyInfo, parentController, Bought, null);
    }

    void Bought(string msg)
    {
        ToastWidget.Toast(msg);
        if (delSuccess != null)
        {
            delSuccess(gameObject);
        }
    }
}
