/*
 * Builds dialogs from layout resources and keeps the last plain dialog it made, so later calls can
 * change or close it. Create instantiates a layout and parents it to the given panel, or else to
 * the object tagged PanelRoot; with neither, the dialog stays at the scene root. CreateAlert,
 * CreateBuyDialog and CreateArchiveDialog all go through CreateDialog, and CreateAlert hides the
 * cancel button of the dialog just stored. GetPriceText formats prices as dollars for real money,
 * or with text 459 for coins.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// Makes the game's dialogs from their layouts, over the given panel or else the screen's root.
/// </summary>
public class ComponentConstant
{
    /// <summary>
    /// Holds the dialog most recently made by CreateDialog. Each new dialog replaces it, so
    /// RemoveDialog closes only the latest one.
    /// </summary>
    private static DialogCommonController dialog;
    /// <summary>
    /// Kept separately so that another dialog opened over the archive list does not replace it.
    /// </summary>
    private static DialogCommonController archiveDialog;

    static T Create<T>(string layout, GameObject parent) where T : Component
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(layout));
        if (parent == null)
        {
            parent = GameObject.FindGameObjectWithTag("PanelRoot");
        }
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go.GetComponent<T>();
    }

    public static string GetPriceText(BuyInfo info)
    {
        // Real-money prices are stored in cents, so 199 becomes $1.99. Coin prices use text 459
        // with the raw amount.
        return info.TypeCurrency == TypeInfoData.T_RMB ? string.Format("${0:F2}", info.Currency / 100f) : string.Format(i18n.GetString(459), info.Currency);
    }

    public static DialogCommonController CreateDialog(GameObject parent, AbstractController controller, string title, string detail, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel, string confirmLabel = null, string cancelLabel = null)
    {
        dialog = Create<DialogCommonController>("Prefab/Component/Dialog", parent);
        dialog.Init(title, detail, confirm, cancel, confirmLabel, cancelLabel);
        return dialog;
    }

    public static DialogCommonController CreateDialog(CommonController commonController, GameObject parent, AbstractController controller, string title, string detail, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
    {
        return CreateDialog(parent, controller, title, detail, confirm, cancel);
    }

    /// <summary>A dialog with the one button, confirm.</summary>
    public static AbstractController CreateAlert(GameObject parent, AbstractController controller, string title, string detail, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
    {
        CreateDialog(parent, controller, title, detail, confirm, cancel);
        // This relies on CreateDialog having just stored the new dialog in the dialog field.
        dialog.btnCancel.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>Asks to buy the suggested pack for an item that costs more than the player has.</summary>
    public static DialogCommonController CreateBuyDialog(CommonController commonController, GameObject parent, AbstractController controller, string item, int price, ShopInfo suggest, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel, int titleId = 5)
    {
        // The text is filled in with the item, its price, the suggested pack's name and that
        // pack's price.
        string detail = string.Format(i18n.GetString(620), item, price, suggest.BuyInfo.Name, GetPriceText(suggest.BuyInfo));
        return CreateDialog(parent, controller, i18n.GetString(titleId), detail, confirm, cancel);
    }

    /// <summary>Lists the achievement ranks with the skill points each needs, marking the player's.</summary>
    public static void CreateArchiveDialog(GameObject parent, AbstractController controller, UIEventListener.VoidDelegate close)
    {
        StringBuilder ranks = new StringBuilder();
        ArchiveInfo current = ArchiveInfoManager.GetCurrentArchivement();
        foreach (ArchiveInfo info in ArchiveInfoManager.datas)
        {
            // The player's current rank is marked with a leading > and the other ranks are padded
            // with two spaces; each line also gives the rank's skill point threshold.
            ranks.AppendLine((info == current ? "> " : "  ") + info.ArchiveName + " " + info.SkillPoint);
        }
        CreateAlert(parent, controller, i18n.GetString(623) + " " + ArchiveInfoManager.SkillPoint, ranks.ToString(), close, close);
        archiveDialog = dialog;
    }

    public static GiftDialogController CreateGiftDialog(int shopId, GameObject parent, AbstractController controller, UIEventListener.VoidDelegate close)
    {
        GiftDialogController gift = Create<GiftDialogController>("Prefab/Component/GiftDialog", parent);
        gift.Init(ShopInfoData.datas[shopId], controller, close);
        return gift;
    }

    public static BigGiftDialogController CreateBigGiftDialog(int shopId, GameObject parent, AbstractController controller, UIEventListener.VoidDelegate close)
    {
        BigGiftDialogController gift = Create<BigGiftDialogController>("Prefab/Component/BigGiftDialog", parent);
        gift.Init(ShopInfoData.datas[shopId], controller, close);
        return gift;
    }

    public static void RemoveDialog()
    {
        // Unity's bool test is false for a destroyed object, so a dialog that is already closed is
        // skipped.
        if (dialog)
        {
            dialog.Remove();
        }
    }

    public static void RemoveDialogArchive()
    {
        if (archiveDialog)
        {
            archiveDialog.Remove();
        }
    }
}
