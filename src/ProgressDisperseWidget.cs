/*
 * Draws a segmented progress bar. ResetLayout destroys the old segments and lays out fullLevel
 * sliced background sprites across widthTotal. SetValue then fills the leading segments with the
 * foreground sprite and shows a localized label picked from showArray.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressDisperseWidget : AbstractWidget
{

    private int fullLevel;
    private int space;
    private int widthTotal;
    private int widthItem;
    private int[] showArray;
    private List<UISprite> itemList = new List<UISprite> ();

    public UIAtlas atlas;
    public string imgBackground;
    public string imgForeground;
    public UILabel labelItem;
    public UILabel labelValue;
    public GameObject parentProgress;

    void Awake ()
    {
        AdaptView ();
    }

    public override void Start ()
    {

    }

    public void Init (string itemStr)
    {
        SetLabelItem (itemStr);
    }

    public void SetLabelItem (string str)
    {
        labelItem.text = str;
    }

    /// <summary>
    /// 重置进度条布局
    /// </summary>
    /// <param name="fullLevel">Full level.</param>
    /// <param name="space">Space.</param>
    /// <param name="widthTotal">Width total.</param>
    /// <param name="showArray">Show array.</param>
    /// <param name="fixFullLevel">Fix full level.</param>
    public void ResetLayout (int fullLevel, int space, int widthTotal, int[] showArray, int? fixFullLevel)
    {

        int levelItem = null == fixFullLevel ? fullLevel : fixFullLevel.Value;
        this.fullLevel = fullLevel;
        this.space = space;
        this.widthTotal = widthTotal;
        // Segment width comes from levelItem, which may differ from the number of segments drawn.
        // With widthTotal 500, space 10 and 5 levels, (500 − 40) / 5 = 92, and the segments start
        // at x = 0, 102, 204, and so on. With fullLevel 3 but fixFullLevel 5, three 92-wide
        // segments fill only part of the width. Integer division truncates any remainder.
        widthItem = (this.widthTotal - space * (levelItem - 1)) / levelItem;
        this.showArray = showArray;

        //销毁前置控件
        foreach (var i in itemList) {
            // Destroy takes effect at the end of the frame. The list is replaced right away, so
            // the old sprites are never touched again.
            GameObject.Destroy (i.gameObject);
        }
        itemList = new List<UISprite> ();
        //重置控件
        for (int i = 0; i < this.fullLevel; i++) {
            UISprite spriteItem = NGUITools.AddSprite (parentProgress, atlas, imgBackground);
            spriteItem.type = UISprite.Type.Sliced;
            spriteItem.pivot = UIWidget.Pivot.Left;
            spriteItem.transform.localPosition = new Vector3 (i * (widthItem + this.space), 0);
            spriteItem.depth = 15;
            spriteItem.width = widthItem;
            spriteItem.height = atlas.GetSprite (imgBackground).height;
            itemList.Add (spriteItem);
        }

    }

    /// <summary>
    /// 设置比例
    /// </summary>
    /// <param name="val">Value.</param>
    public void SetValue (int val)
    {
        // val is zero-based, so segments 0 through val get the foreground: val 2 fills three.
        // Sprites are never turned back to the background here, only by ResetLayout. val must be
        // below fullLevel and the length of showArray.
        for (int i = 0; i < val + 1; i++) {
            itemList [i].spriteName = imgForeground;
        }
        labelValue.text = i18n.GetString (showArray [val]);
    }
}
