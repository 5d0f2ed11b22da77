/// <summary>
/// The three tracks, each at the index of its id, with GIDs counting from 50001.
/// </summary>
public class TrackInfoData
{
    public static readonly TrackInfo[] datas =
    {
        new TrackInfo(0, 50001, 630, "Track_0"),
        new TrackInfo(1, 50002, 631, "Track_1"),
        new TrackInfo(2, 50003, 632, "Track_2"),
    };
}
