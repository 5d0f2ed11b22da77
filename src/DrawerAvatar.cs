using UnityEngine;

/// <summary>
/// The player's drawer: the next-avatar button changes the avatar, then delupdate lets the screen
/// show it.
/// </summary>
public class DrawerAvatar : MonoBehaviour
{
    public const int AVATAR_COUNT = 6;

    public LabelButtonWidget btnClose;
    public LabelButtonWidget btnAvatar;
    public UIEventListener.VoidDelegate delupdate;

    void Awake()
    {
        btnAvatar.SetDelegate(NextAvatar);
    }

    void NextAvatar(GameObject button)
    {
        GameSettings.AvatarIndex = (GameSettings.AvatarIndex + 1) % AVATAR_COUNT;
        btnAvatar.SetFGImg(GameSettings.HeroHead);
        if (delupdate != null)
        {
            delupdate(button);
        }
    }
}
