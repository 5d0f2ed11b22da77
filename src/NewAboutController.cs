/// <summary>
/// The about page.
/// </summary>
public class NewAboutController : PageController
{
    public static AbstractController Create(UIEventListener.VoidDelegate onClose)
    {
        return Open("Prefab/View/ViewAbout", onClose);
    }
}
