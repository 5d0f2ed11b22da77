/// <summary>
/// The customer service page.
/// </summary>
public class NewHelpController : PageController
{
    public static AbstractController Create(UIEventListener.VoidDelegate onClose)
    {
        return Open("Prefab/View/ViewService", onClose);
    }
}
