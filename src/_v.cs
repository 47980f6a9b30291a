/// <summary>
/// Value checks.
/// </summary>
public class _v
{
    public static bool isNotNull(object obj)
    {
        return obj != null;
    }

    /// <summary>
    /// Null and the empty string both count as empty; a string of spaces does not.
    /// </summary>
    public static bool isEmpty(string str)
    {
        return string.IsNullOrEmpty(str);
    }

    public static bool isNotEmpty(string str)
    {
        return !isEmpty(str);
    }
}
