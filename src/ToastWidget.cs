using UnityEngine;

/// <summary>
/// A short message over the screen that goes away after two seconds.
/// </summary>
public class ToastWidget : MonoBehaviour
{
    public const float DURATION = 2f;

    public static void Toast(string msg)
    {
        Toast(GameObject.FindGameObjectWithTag("PanelRoot"), msg);
    }

    public static void Toast(GameObject parent, string msg)
    {
        Debug.Log("Toast: " + msg);
        GameObject go = new GameObject("Toast");
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.AddComponent<ToastWidget>();
        go.AddComponent<UILabel>().text = msg;
        Destroy(go, DURATION);
    }
}
