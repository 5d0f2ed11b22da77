/** 
 * Define a widget to switch the scale of widget 
 * The animation supports the modification of scale and position
 * Usually, the node is adjusted to scale 0, then change to scale 1
 * The node will move to the target position automatically if it uses Out()
 * Or it will move the start position if it uses In()
 */
using UnityEngine;

/// <summary>
/// Animates localScale, and optionally localPosition, over 0.3 s with a cubic ease-out. In grows
/// the node from scaleOut to scaleIn, and Out shrinks it back.
/// </summary>
public class SwitchScaleWidget : AbstractWidget
{

    private Vector3? scale;
    private float elapsed = 0f;
    private Vector3? scaleStart;
    private Vector3 scaleOffset;
    private float time = 0.30f; //动画时长
    public float delay;
    public bool playOnStart = true;
    public Vector3 scaleIn;
    public Vector3 scaleOut;

    private Vector3? posStart;
    private Vector3? posEnd;
    private Vector3 posOffset;
    private Vector3? posInit;
    private Vector3? posRest;

    public bool scaleAble = true;

    public override void Start ()
    {
        base.Start ();
        if (playOnStart && scaleAble) {
            // Starting at scaleOut keeps the node at its "out" size during the delay, before In
            // grows it.
            transform.localScale = scaleOut;
            Invoke ("StartInvoke", delay);
        }
    }

    protected void StartInvoke ()
    {
        In ();
    }

    // Interpolate position between start position and end position.
    void FixedUpdate ()
    {
        if (scale != null && scaleAble) {
            Vector3 temp = new Vector3 ();
            // Inside FixedUpdate Unity returns the fixed step here. With a 0.02 s step the
            // animation takes about 15 steps.
            elapsed += Time.deltaTime;
            if (elapsed < time) {
                // Each axis goes from scaleStart to scaleStart + scaleOffset over the duration.
                temp.x = Easing.OutCubic (elapsed, scaleStart.Value.x, scaleOffset.x, time);
                temp.y = Easing.OutCubic (elapsed, scaleStart.Value.y, scaleOffset.y, time);
                temp.z = Easing.OutCubic (elapsed, scaleStart.Value.z, scaleOffset.z, time);
                transform.localScale = temp;

                if (posInit != null) {
                    temp.x = Easing.OutCubic (elapsed, posStart.Value.x, posOffset.x, time);
                    temp.y = Easing.OutCubic (elapsed, posStart.Value.y, posOffset.y, time);
                    temp.z = Easing.OutCubic (elapsed, posStart.Value.z, posOffset.z, time);
                    transform.localPosition = temp;
                }

            } else {
                // Snaps to the exact target because the eased value stops short of it. Clearing
                // scale stops further steps until Scale is set again.
                transform.localScale = scale.Value;
                elapsed = 0f;
                scale = null;
                scaleStart = null;

                if (posInit != null) {
                    transform.localPosition = posEnd.Value;
                }
            }
        }

    }

    /// <summary>
    /// 改变值
    /// </summary>
    /// <value>The scale.</value>
    public Vector3? Scale {
        // Starts a new animation from the current scale, from its beginning.
        set {
            elapsed = 0f;
            scale = value;
            scaleStart = transform.localScale;
            scaleOffset = scale.Value - scaleStart.Value;
        }
    }

    /// <summary>
    /// Setting this before In or Out adds a move between posInit and the resting position.
    /// </summary>
    public Vector3? PosInit { set { posInit = value; } }

    /// <summary>
    /// 从小到大动画
    /// </summary>
    public void In ()
    {

        if (posInit != null) {
            posStart = posInit;
            // The position at the first In is kept as the resting target, so the first In must be
            // called while the node is at rest. It then jumps to posInit and eases back.
            posEnd = posRest ?? (posRest = transform.localPosition);
            posOffset = posEnd.Value - posStart.Value;
            transform.localPosition = posStart.Value;
        }
        // Forces scaleOut first so that the Scale setter measures the offset from scaleOut, not
        // from whatever scale the node has now.
        transform.localScale = scaleOut;
        Scale = scaleIn;
    }

    /// <summary>
    /// 从大到小动画
    /// </summary>
    public void Out ()
    {
        if (posInit != null) {
            // Out eases from wherever the node is now toward posInit, without a jump.
            posStart = transform.localPosition;
            posEnd = posInit;
            posOffset = posEnd.Value - posStart.Value;
        }
        Scale = scaleOut;
    }
}
