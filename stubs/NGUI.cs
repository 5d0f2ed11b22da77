// Stand-in for NGUI, the game's UI library: widgets keep their text, sprite and layout values, and
// a tap is the onClick of a UIEventListener. Nothing is drawn.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Color32 color = new Color32(255, 255, 255, 255);
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    public Type type;
    public UIAtlas atlas;
    public string spriteName;
}

/// <summary>An atlas without art: every sprite is a blank placeholder of one size.</summary>
public class UIAtlas : MonoBehaviour
{
    public UISpriteData GetSprite(string name)
    {
        return new UISpriteData { name = name, width = 32, height = 32 };
    }
}

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static void PlaySound(AudioClip clip, float volume)
    {
        if (clip != null)
        {
            Debug.Log("Sound: " + clip.name);
        }
    }

    public static UISprite AddSprite(GameObject parent, UIAtlas atlas, string spriteName)
    {
        GameObject go = new GameObject("Sprite");
        go.transform.parent = parent.transform;
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }
}
