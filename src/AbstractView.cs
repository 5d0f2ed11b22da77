using UnityEngine;

/// <summary>
/// The base of a screen's view: its buttons and labels, wired by its controller.
/// </summary>
public class AbstractView : MonoBehaviour
{
}
