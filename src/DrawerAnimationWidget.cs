/*
 * Update steps a cubic ease-out from the offset held at the last In or Out call toward its target,
 * snaps to the target once 0.2 seconds have passed, and then stays idle. Awake places the anchor
 * at the out offset.
 */
using UnityEngine;

/// <summary>
/// A drawer: In and Out ease its object's anchor offset to positionOffSetIn or positionOffSetOut
/// over 0.2 s. It starts out.
/// </summary>
[RequireComponent(typeof(UIAnchor))]
public class DrawerAnimationWidget : MonoBehaviour
{
    public Vector2 positionOffSetIn;
    public Vector2 positionOffSetOut;

    private const float time = 0.2f;
    private float elapsed;
    private Vector2 from;
    /// <summary>
    /// Null while idle, so Update returns at once.
    /// </summary>
    private Vector2? to;
    private UIAnchor anchor;

    void Awake()
    {
        anchor = GetComponent<UIAnchor>();
        anchor.pixelOffset = positionOffSetOut;
    }

    void Update()
    {
        if (to == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            anchor.pixelOffset = new Vector2(Easing.OutCubic(elapsed, from.x, to.Value.x - from.x, time), Easing.OutCubic(elapsed, from.y, to.Value.y - from.y, time));
        }
        else
        {
            anchor.pixelOffset = to.Value;
            to = null;
        }
    }

    public void In()
    {
        Move(positionOffSetIn);
    }

    public void Out()
    {
        Move(positionOffSetOut);
    }

    private void Move(Vector2 target)
    {
        // Starting from the current offset lets a call made mid-slide turn back without a jump.
        from = anchor.pixelOffset;
        to = target;
        elapsed = 0f;
    }
}
