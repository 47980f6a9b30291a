/*
 * Acts as a transition scene: on start it shows a background image, disposes the Lua state via
 * LuaMgr, then loads the next scene in the background. The static NextScene picks the target, and
 * Logout returns here so the cycle repeats.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReloadingScene : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; any value other than "MainScene" sends
    /// Start to UpgradeScene.
    /// </summary>
    public static string NextScene = "MainScene";
    public GameObject imgAppbgObj;

    void Start()
    {
        loadImgBg();
        LuaMgr.Instance.DisposeLua();
        if (NextScene == "MainScene")
            StartCoroutine(this.loadHall());
        else
            StartCoroutine(this.loadUpgrade());
    }
    void Update()
    {

    }
    public IEnumerator loadHall()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("MainScene");
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // With activation held, Unity stops progress at 0.9, meaning loaded but not shown;
            // activation is then allowed and the loop ends.
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
                yield break;
            }
            yield return null;
        }
    }
    public IEnumerator loadUpgrade()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("UpgradeScene");
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
                yield break;
            }
            yield return null;
        }
    }
   
	void OnDestroy()
	{
	}
    private void loadImgBg()
    {
        // With no object assigned, no background is shown.
        if (!imgAppbgObj) return;
        _l.time("appstart", "loadImgBg begin");
        RawImage imgAppbg = imgAppbgObj.AddComponent<RawImage>();
        Uri file = new Uri(Application.persistentDataPath + "/imgAppbg.jpg");
        if (File.Exists(file.LocalPath))
        {
            // Loads asynchronously, so the end log runs before the texture is set; a null texture
            // or the failure callback falls back to the bundled image.
            StartCoroutine(FileUtils.Instance.onloadImage(file.AbsoluteUri, (path, texture) =>
            {
                if (texture)
                    imgAppbg.texture = texture;
                else
                    imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
            }, () =>
            {
                imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
            }));
        }
        else
        {
            imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
        }
        _l.time("appstart", "loadImgBg end");
    }
	/// <summary>
	/// Static, so it must be started through some MonoBehaviour's StartCoroutine.
	/// </summary>
	public static IEnumerator Logout()
	{
		yield return new WaitForEndOfFrame();
		AsyncOperation async = SceneManager.LoadSceneAsync("ReloadingScene");
		async.allowSceneActivation = false;
		
		while (!async.isDone)
		{
			if (async.progress >= 0.9f)
			{
				async.allowSceneActivation = true;
				yield break;
			}
			yield return null;
		}
	}
}
