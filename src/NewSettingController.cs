/*
 * Opens the settings page and binds each of its three buttons to flip one stored 0/1 setting and
 * then relabel all three buttons. Changing music also calls the background music player once the
 * new value has been stored.
 */
using UnityEngine;

/// <summary>
/// The settings page: music on or off, steering by the gravity sensor or by touch, the near or
/// the far camera.
/// </summary>
public class NewSettingController : PageController
{
    public LabelButtonWidget btnMusic;
    public LabelButtonWidget btnControl;
    public LabelButtonWidget btnView;

    public static AbstractController Create(UIEventListener.VoidDelegate onClose)
    {
        return Open("Prefab/View/ViewSetting", onClose);
    }

    protected override void Awake()
    {
        base.Awake();
        btnMusic.SetDelegate(ChangeMusic);
        btnControl.SetDelegate(ChangeControl);
        btnView.SetDelegate(ChangeView);
        UpdateLabels();
    }

    void ChangeMusic(GameObject button)
    {
        // Subtracting from 1 swaps 0 and 1.
        GameSettings.MusicSwitch = 1 - GameSettings.MusicSwitch;
        AudioUtil.PlayBackgroundMusic();
        UpdateLabels();
    }

    void ChangeControl(GameObject button)
    {
        GameSettings.ControlWay = 1 - GameSettings.ControlWay;
        UpdateLabels();
    }

    void ChangeView(GameObject button)
    {
        GameSettings.DriveView = 1 - GameSettings.DriveView;
        UpdateLabels();
    }

    void UpdateLabels()
    {
        // Each setting picks one of two adjacent string ids; for example, MusicSwitch 1 gives 671
        // and 0 gives 670.
        btnMusic.SetLabel(670 + GameSettings.MusicSwitch);
        btnControl.SetLabel(672 + GameSettings.ControlWay);
        btnView.SetLabel(674 + GameSettings.DriveView);
    }
}
