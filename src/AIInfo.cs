/// <summary>
/// An AI opponent: its name, avatar and car.
/// </summary>
public class AIInfo
{
    private string mName;
    private int mAvatar;
    private int mCarId;

    public AIInfo(string name, int avatar, int carId)
    {
        mName = name;
        mAvatar = avatar;
        mCarId = carId;
    }

    public string Name { get { return mName; } }

    public string Head { get { return "Avatar_" + mAvatar; } }

    public int CarId { get { return mCarId; } }
}
