using UnityEngine;

/// <summary>
/// The common scene: it shows the level list, the garage or the exam list, and holds the car
/// preview that the garage uses.
/// </summary>
public class CommonController : MonoBehaviour
{
    public CarShowWidget carShowWidget;

    void Awake()
    {
        SceneConstant.CommonController = this;
    }

    void Start()
    {
        ShowView(SceneConstant.SceneShow);
    }

    public void ShowView(int view)
    {
        carShowWidget.gameObject.SetActive(false);
        if (view == 1)
        {
            CarController.Create(this);
        }
        else
        {
            LevelListController.Create(view == 2);
        }
    }

    /// <summary>Shows the current car in the preview.</summary>
    public void EnableView()
    {
        carShowWidget.Show(CarInfoManager.GetCurrentCarInfo());
    }

    /// <summary>Shows the car preview, with its car, under the garage's controls.</summary>
    public void ShowOperateView()
    {
        carShowWidget.gameObject.SetActive(true);
        carShowWidget.carView.SetActive(true);
    }
}
