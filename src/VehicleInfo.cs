/// <summary>
/// A racer: the player or an AI opponent, with its car and paint.
/// </summary>
public class VehicleInfo
{
    public bool isHero;
    public string name;
    public string head;
    public CarInfo carInfo;
    public PaintInfo paint;

    public VehicleInfo(bool isHero, string name, string head, CarInfo carInfo, PaintInfo paint = null)
    {
        this.isHero = isHero;
        this.name = name;
        this.head = head;
        this.carInfo = carInfo;
        this.paint = paint ?? carInfo.GetCurrentSelectedPaint();
    }
}
