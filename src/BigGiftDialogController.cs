/// <summary>
/// The big gift pack's dialog.
/// </summary>
public class BigGiftDialogController : GiftDialogController
{
}
