using UnityEngine;

/// <summary>
/// Marks a SwitchWidget that slides in only when its screen sets it ready.
/// </summary>
public class BorderWidget : MonoBehaviour
{
}
