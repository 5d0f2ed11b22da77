/*
 * Init fills the title and text, keeps both callbacks, binds the buttons to Confirm and Cancel and
 * pushes the dialog as a view. Each path removes the dialog before it calls its callback, and a
 * null callback is skipped. While the cancel button is hidden, the back key confirms instead.
 * Confirm is virtual so that a subclass can do more work after the dialog closes.
 */
using UnityEngine;

/// <summary>
/// A dialog with a title, a text, and confirm and cancel buttons; either button closes it and
/// calls its delegate, and the back key cancels.
/// </summary>
public class DialogCommonController : AbstractController
{
    public UILabel labelTitle;
    public UILabel labelDetail;
    public LabelButtonWidget btnConfirm;
    public LabelButtonWidget btnCancel;

    private UIEventListener.VoidDelegate delConfirm;
    private UIEventListener.VoidDelegate delCancel;

    public void Init(string title, string detail, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel, string confirmLabel, string cancelLabel)
    {
        labelTitle.text = title;
        labelDetail.text = detail;
        delConfirm = confirm;
        delCancel = cancel;
        // A null label falls back to the localized default text for that button.
        btnConfirm.SetLabel(confirmLabel ?? i18n.GetString(621));
        btnCancel.SetLabel(cancelLabel ?? i18n.GetString(622));
        btnConfirm.SetDelegate(Confirm);
        btnCancel.SetDelegate(Cancel);
        PushView(this);
    }

    protected virtual void Confirm(GameObject button)
    {
        Remove();
        if (delConfirm != null)
        {
            delConfirm(button);
        }
    }

    void Cancel(GameObject button)
    {
        Remove();
        if (delCancel != null)
        {
            delCancel(button);
        }
    }

    public override void Back(GameObject button)
    {
        if (btnCancel.gameObject.activeSelf)
        {
            Cancel(button);
        }
        else
        {
            Confirm(button);
        }
    }

    public void SetDepth(int depth)
    {
        GetComponent<UIPanel>().depth = depth;
    }
}
