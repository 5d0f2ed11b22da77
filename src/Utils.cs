/*
 * Formats race times as text and converts text to bytes and back, in UTF-8 or ASCII.
 */
using System.Text;

public class Utils
{
    /// <summary>
    /// Minutes, seconds and hundredths: 72.5 seconds shows as 1:12.50.
    /// </summary>
    public static string ConvertTime2String(float seconds)
    {
        // Rounding to whole hundredths first keeps the parts consistent: 59.996 seconds becomes
        // 6000 and shows as 1:00.00, not 0:59.100.
        int hundredths = (int)System.Math.Round(seconds * 100);
        return string.Format("{0}:{1:D2}.{2:D2}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    public static byte[] ConvertString2Bytes(string text, bool utf8)
    {
        return (utf8 ? Encoding.UTF8 : Encoding.ASCII).GetBytes(text);
    }

    public static string ConvertBytes2String(byte[] bytes, bool utf8)
    {
        return (utf8 ? Encoding.UTF8 : Encoding.ASCII).GetString(bytes);
    }
}
