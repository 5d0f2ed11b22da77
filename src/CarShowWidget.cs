using UnityEngine;

/// <summary>
/// The garage's car preview; carView is the car, shown in its selected paint.
/// </summary>
public class CarShowWidget : MonoBehaviour
{
    public GameObject carView;

    public void Show(CarInfo car)
    {
        ShowPaint(car, car.GetCurrentSelectedPaint());
    }

    public void ShowPaint(CarInfo car, PaintInfo paint)
    {
        carView.GetComponent<UILabel>().text = car.Alias + " " + string.Format(i18n.GetString(624), paint.Index + 1);
    }
}
