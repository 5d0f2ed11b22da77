using UnityEngine;

/// <summary>
/// A page over a screen: its title and text; the close button or the back key closes it and
/// calls the opener's callback.
/// </summary>
public class PageController : AbstractController
{
    public int titleId;
    public int textId;
    public UILabel labelTitle;
    public UILabel labelText;
    public LabelButtonWidget btnClose;

    private UIEventListener.VoidDelegate delClose;

    protected static AbstractController Open(string layout, UIEventListener.VoidDelegate onClose)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(layout));
        GameObject root = GameObject.FindGameObjectWithTag("PanelRoot");
        if (root != null)
        {
            go.transform.parent = root.transform;
        }
        PageController page = go.GetComponent<PageController>();
        page.delClose = onClose;
        return page;
    }

    protected virtual void Awake()
    {
        labelTitle.text = i18n.GetString(titleId);
        labelText.text = i18n.GetString(textId);
        btnClose.SetDelegate(Back);
    }

    public override void Back(GameObject button)
    {
        Remove();
        if (delClose != null)
        {
            delClose(button);
        }
    }
}
