using UnityEngine;

/// <summary>
/// A loaded asset bundle, with the time it was last used.
/// </summary>
public class AbObject
{
    public string Name;
    public float LastUsedTime;
    private AssetBundle bundle;

    public void Put(AssetBundle ab)
    {
        bundle = ab;
        Used();
    }

    public T LoadAsset<T>(string name) where T : Object
    {
        return bundle.LoadAsset<T>(name);
    }

    public void Used()
    {
        LastUsedTime = Time.time;
    }

    /// <summary>
    /// Unloads the bundle with the assets loaded from it.
    /// </summary>
    public void Unload()
    {
        bundle.Unload(true);
    }
}
