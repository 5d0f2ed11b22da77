/** 
 * Define a widget to slide the widget into screen or out of screen 
 * Usually, you should set the boundary position
 * And set the outside position into right position
 */
using UnityEngine;

/// <summary>
/// Slides the node between posOut and its resting position posIn with an OutCubic ease that lasts
/// time seconds.
/// </summary>
public class SwitchWidget : AbstractWidget
{
    /// <summary>
    /// The slide target. It is non-null only while a slide runs, and FixedUpdate clears it on
    /// arrival.
    /// </summary>
    private Vector3? pos;
    private Vector3? posIn;
    private bool isReady = false;
    private float elapsed = 0f;
    private Vector3? posStart;
    private Vector3 posOffset;
    private float time = 0.2f;
    public float speed = 8f;
    public float delay;
    public bool playOnStart = true;
    public Vector3 posOut;
    public bool isPosFix;           //是否定位一次后自动以此为初始值 优先使用初始化和销毁临时傳參指定位置
    public Vector3 posFix;

    public override void Start ()
    {
        base.Start ();
        // With playOnStart, StartInvoke runs after delay. Without it, Init only records the
        // resting position.
        if (playOnStart) {
            Invoke ("StartInvoke", delay);
        } else {
            Init ();
        }
    }

    protected void StartInvoke ()
    {
        // With a BorderWidget on the object, isReady stays false until the IsReady setter sets it.
        if (null == gameObject.GetComponent<BorderWidget> ()) {
            isReady = true;
        }
    }

    void Update ()
    {
        // In sets posIn, so this entry slide happens only once.
        if (null == posIn && isReady == true) {
            In ();
        }
    }

    // Interpolate position between start position and end position.
    void FixedUpdate ()
    {
        if (pos != null) {
            elapsed += Time.deltaTime;
            if (elapsed < time) {
                Vector3 temp = new Vector3 ();
                temp.x = Easing.OutCubic (elapsed, posStart.Value.x, posOffset.x, time);
                temp.y = Easing.OutCubic (elapsed, posStart.Value.y, posOffset.y, time);
                temp.z = Easing.OutCubic (elapsed, posStart.Value.z, posOffset.z, time);
                transform.localPosition = temp;
            } else {
                // On the last step the node snaps exactly onto the target, removing any easing
                // gap.
                transform.localPosition = pos.Value;
                elapsed = 0f;
                pos = null;
                posStart = null;
            }
        }

    }

    public void Init ()
    {
        // isPosFix takes posFix as the resting position instead of where the node sits now.
        if (!isPosFix) {
            posIn = transform.localPosition;
        } else {
            posIn = posFix;
        }

        // base init speed  on the distance
        Vector3 temp = posIn.Value - posOut;
        // For example, posIn (0, 0) and posOut (0, −400) give 400 / 0.2 = 2000. The slide itself
        // is driven by elapsed and time.
        speed = Mathf.Max (Mathf.Abs (temp.x), Mathf.Abs (temp.y)) / time;
    }

    public void In ()
    {
        if (posIn == null) {
            Init ();
        }

        // In always starts from posOut, then eases back to posIn.
        transform.localPosition = posOut;
        Pos = posIn;
    }

    public void Out ()
    {
        Pos = posOut;
    }

    /// <summary>
    /// 改变值
    /// </summary>
    /// <value>The pos.</value>
    public Vector3? Pos {
        set {
            // Setting Pos restarts the slide from the current position, even in the middle of a
            // slide.
            elapsed = 0f;
            pos = value;
            posStart = transform.localPosition;
            posOffset = pos.Value - posStart.Value;
        }
    }

    public Vector3 PosIn { get { return posIn.Value; } set { posIn = value; } }

    public Vector3 PosOffset {
        get { return posOffset; }
    }

    public bool IsReady { set { isReady = value; } }

    public float Duration { get { return time; } }
}
