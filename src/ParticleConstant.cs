using UnityEngine;

public class ParticleConstant
{
    /// <summary>
    /// Puts the shining effect over a widget: an effect object above it, in the widget's object.
    /// </summary>
    public static void ShowEffectItemLight(GameObject parent, UIWidget widget)
    {
        GameObject effect = new GameObject("EffectItemLight");
        effect.transform.parent = parent.transform;
        effect.AddComponent<UIWidget>().depth = widget.depth + 1;
    }
}
