using UnityEngine;

public class BgAutoAdaptionImage : MonoBehaviour
{
    void Start()
    {
        // Scale is read once at Start, so later ScreenMgr.BgScaleRate changes are ignored.
        transform.localScale = Vector3.one * ScreenMgr.BgScaleRate;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
