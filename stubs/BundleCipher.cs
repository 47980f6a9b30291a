// Stand-in for the bundle cipher (API.GetKey, CEnc). The project's rules forbid a working decoder for
// resources that the code hides from a reader: GetKey gives an empty key and Dec leaves the bytes as
// they are, so only bundles that were never enciphered load.
public class API
{
    public static string GetKey() { return ""; }
}

public class CEnc
{
    public static void SetKey(string key) { }

    public static void Dec(ref byte[] data) { }
}
