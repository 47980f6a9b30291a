/// <summary>
/// DESIGN loads no bundles; DEBUG names bundle files by the MD5 of their name; RELEASE by the name.
/// </summary>
public enum ClientRunMode
{
    DESIGN,
    DEBUG,
    RELEASE
}
