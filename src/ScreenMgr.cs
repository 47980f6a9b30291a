using UnityEngine;

public class ScreenMgr
{
    public static float BgScaleRate = 1;

    /// <summary>
    /// BgScaleRate is how many times wider the screen is than the 1280 by 720 design size, and
    /// never below 1: a 2340 by 1080 screen gives about 1.22.
    /// </summary>
    public static void Init()
    {
        float rate = (float)Screen.width / Screen.height / (1280f / 720f);
        BgScaleRate = rate > 1 ? rate : 1;
    }
}
