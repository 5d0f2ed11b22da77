using UnityEngine;

/// <summary>
/// The base of a widget that can slide out of the screen and back.
/// </summary>
public class AbstractWidget : MonoBehaviour
{
    public virtual void Start()
    {
        AdaptView();
    }

    /// <summary>
    /// Fits the widget to the screen; the game's layouts are made for its one screen size.
    /// </summary>
    public virtual void AdaptView()
    {
    }

    public virtual void InView()
    {
    }

    public virtual void OutView()
    {
    }
}
