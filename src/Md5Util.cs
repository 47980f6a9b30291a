using System.Security.Cryptography;
using System.Text;

public class Md5Util
{
    /// <summary>
    /// The MD5 of the UTF-8 text, as 32 lower-case hex digits.
    /// </summary>
    public static string GetFromString(string text)
    {
        return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLower();
    }
}
