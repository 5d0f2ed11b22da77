/// <summary>
/// How to play.
/// </summary>
public class HelpController : PageController
{
    public static AbstractController Create(UIEventListener.VoidDelegate onClose)
    {
        return Open("Prefab/View/ViewHelp", onClose);
    }
}
