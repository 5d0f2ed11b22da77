using UnityEngine;

/// <summary>
/// A button with a label, a background and a foreground image; a tap calls its delegate.
/// </summary>
public class LabelButtonWidget : MonoBehaviour
{
    public UILabel label;
    public UISprite imgBG;
    public UISprite imgFG;

    public void SetLabel(string text)
    {
        label.text = text;
    }

    public void SetLabel(int stringId)
    {
        SetLabel(i18n.GetString(stringId));
    }

    public void SetFGImg(string spriteName)
    {
        imgFG.spriteName = spriteName;
    }

    public void SetDelegate(UIEventListener.VoidDelegate onClick)
    {
        UIEventListener.Get(gameObject).onClick = onClick;
    }
}
