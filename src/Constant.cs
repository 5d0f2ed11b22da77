using System;

public class Constant
{
    public delegate void VoidStringDelegate(string msg);

    public delegate void VoidObjectDelegate(object request, object response, int error);

    public delegate void VoidVoidDelegate();

    /// <summary>
    /// The last day the game may be played.
    /// </summary>
    private static DateTime deadTime = new DateTime(2027, 12, 31);

    public static bool IsDeadTime()
    {
        return DateTime.Now.Date > deadTime;
    }
}
