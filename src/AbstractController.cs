using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of a screen or dialog's controller. The open ones form one view stack; the device back
/// key goes to the top one's Back.
/// </summary>
public abstract class AbstractController : MonoBehaviour
{
    private static readonly List<AbstractController> views = new List<AbstractController>();
    private static float backTime = -1f;

    public void PushView(AbstractController view)
    {
        views.Remove(view);
        views.Add(view);
    }

    /// <summary>Closes the top view.</summary>
    public void PopView()
    {
        views.RemoveAll(v => !v);
        if (views.Count > 0)
        {
            views[views.Count - 1].Remove();
        }
    }

    /// <summary>Takes this view off the stack and out of the scene.</summary>
    public void Remove()
    {
        views.Remove(this);
        Destroy(gameObject);
    }

    public virtual void Back(GameObject button)
    {
    }

    public virtual void Update()
    {
        views.RemoveAll(v => !v);
        if (Input.GetKeyDown(KeyCode.Escape) && views.Count > 0 && views[views.Count - 1] == this && backTime != Time.time)
        {
            backTime = Time.time;
            Back(null);
        }
    }
}
