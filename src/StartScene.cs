/*
 * Starts the app from a Unity scene and hands control to Lua. Awake sets the encryption key and
 * logging, and Start shows a background image, then runs a coroutine that either extracts Lua
 * scripts or calls a Lua entry function chosen by sceneType. Extraction reports back through
 * setMsg, setBar and unzipScript. setBar stores a percentage that Update copies into the progress
 * bar while usedBar is set, and unzipScript either starts Lua, retries the release or shows an
 * error layer. Later, pause changes and platform messages are passed to Lua as tables.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

public class StartScene : MonoBehaviour
{
    /// <summary>
    /// Cached FPS and ping text, rebuilt at most every 100 ms unless the frame rate is below 20.
    /// </summary>
    private string showFps = "";
    public SceneType sceneType;
    public GameObject ErrorLayer;
    public GameObject imgAppbgObj;
    public Text txtMsg;
    public Image proBar;
    /// <summary>
    /// Progress as a whole percent, written by setBar and read by Update as fill = value * 0.01, so
    /// 45 gives 0.45.
    /// </summary>
    private int proBarVal;
    private bool usedBar;
    /// <summary>
    /// Status last passed to unzipScript; loadLua sends it to upgradeMain as a string, such as "1".
    /// </summary>
    private int unzipScriptStatus; 
    private float fps;
    /// <summary>
    /// Time of day in milliseconds when the FPS text was last rebuilt.
    /// </summary>
    private long last;

    /// <summary>
    /// Ticks at which the app last went to the background, first set when the component is created.
    /// </summary>
    private long backendTime = DateTime.Now.Ticks;


    void Awake()
    {
        _l.time("appstart", "awake begin");
        //保持常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        CEnc.SetKey(API.GetKey());
        // The discard still evaluates the WritablePath getter during Awake.
        _ = FileUtils.Instance.WritablePath;
        LogSender.Instance.Init();
        _l.time("appstart", "awake begin");
    }
    void Start()
    {
        ScreenMgr.Init();
        loadImgBg();
        this.usedBar = true;
        this.StartCoroutine(runapp());
        // Seeds the FPS refresh timer so the first OnGUI refresh happens about 100 ms after start.
        last = DateTime.Now.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond;
        _l.l("=======setDefaultCallUnityObjectName:{0}========", this.gameObject.name);
        // Sends this GameObject's name to the platform layer through the
        // setDefaultCallUnityObjectName call.
        PlatformUtil.Instance.callFun("setDefaultCallUnityObjectName", this.gameObject.name);
    }

    void Update()
    {
        // Frame rate from the last frame alone, so a deltaTime of 0.02 gives 50.
        fps = 1.0f / Time.deltaTime;
        if (usedBar)
        {

            if (this.proBar!=null)
            {
                _l.l("=======this.proBar.fillAmount:{0}========",this.proBar.fillAmount);
                this.proBar.fillAmount = this.proBarVal * 0.01f;
            }
        }
    }



    void OnGUI()
    {
        if (_l.isPrint)
        {
            GUILayout.BeginHorizontal();

            long now = DateTime.Now.TimeOfDay.Ticks / TimeSpan.TicksPerMillisecond;
            // Rebuilds the text once 100 ms have passed, or on every frame while fps is under 20.
            if (now - last >= 100)
            {
                last = now;
                showFps = string.Format("　　FPS:{0}, PING:{1}", fps.ToString("f0"), InstructionBrideg.Instance.GetHeartTime());
            }
            else if (fps < 20)
            {
                last = now;
                showFps = string.Format("　　FPS:{0}, PING:{1}", fps.ToString("f0"), InstructionBrideg.Instance.GetHeartTime());
            }

            GUILayout.Box(showFps);

            GUILayout.Box("Lua Memory:" + LuaMgr.Instance.Env.Memroy + "Kb");
            GUILayout.EndHorizontal();
        }
    }



    IEnumerator runapp()
    {
        // Scripts are released when they are not yet released or when Lua has been disposed, and
        // otherwise Lua is started at once.
        if (!GameMgr.Instance.isReleaseScript)
        {//未拷贝lua脚本
            CollectMgr.Instance.Collect("system", "startup", 0, PlatformUtil.Instance.getDeviceId());

            yield return GameMgr.Instance.releaseScript(setMsg, setBar, unzipScript);
        }
        else if (LuaMgr.IS_LUA_DISPOSE) {
            yield return GameMgr.Instance.releaseScript(setMsg, setBar, unzipScript);
        }
        else
        {
            loadLua();
        }

    }

    void loadLua()
    {
        // UPDATE sends the unzip status to upgradeMain, and every other scene type sends its own
        // name.
        if (sceneType == SceneType.UPDATE)
        {
            LuaMgr.Instance.getGlobalFun("upgradeMain").Invoke(unzipScriptStatus + "");
        }
        else if (sceneType == SceneType.LOADING)
        {
            LuaMgr.Instance.getGlobalFun("loadingScene").Invoke(sceneType.ToString());
        }
        else
        {
            LuaMgr.Instance.getGlobalFun("main").Invoke(sceneType.ToString());
        }
    }

    void unzipScript(int status)
    {
        this.usedBar = false;
        // Status 1 means success: search paths and Lua are set up before loadLua looks up Lua
        // globals.
        if (status == 1)
        {
            setMsg("检查版本中。。。");
            unzipScriptStatus = status;

            GameMgr.Instance.InitSearchPath();
            LuaMgr.Instance.Init();

            loadLua();


        }
        else
        {
            // Any other status retries the release with an extra 1.0f argument, raising
            // releaseScriptCount each time, until the count exceeds 1 and the error layer shows
            // instead.
            if (GameMgr.Instance.releaseScriptCount <= 1)
            {
                this.proBarVal = 0;
                this.usedBar = false;

                GameMgr.Instance.releaseScriptCount++;

                this.StartCoroutine(GameMgr.Instance.releaseScript(setMsg, setBar, unzipScript, 1.0f));
            }
            else
            {
                showAppStartError(status);
            }
        }
    }

    //当前选中的对象是输入框时返回true
    private bool IsFocusOnInputText()
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            return false;
        }

        // Only an InputField on the selected object counts; other selectables return false.
        if (EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
        {
            return true;
        }


        return false;
    }




    void OnApplicationPause(bool focus)
    {
        // Unity passes true when pausing, so after this flip true means the app has resumed.
        focus = !focus;
        _l.l("OnApplicationPause:{0}", focus);
        if (_v.isEmpty(GameMgr.Instance.CurrentUIScene))
        {
            return;
        }
        // No scene yet and the Login scene both skip reporting to Lua.
        if ("Login" == GameMgr.Instance.CurrentUIScene)
        {
            return;
        }

        // Only Android, iPhone and the Windows editor report focus changes.
        if (Application.platform == RuntimePlatform.Android ||  Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            InstructionBrideg.Instance.ChangedBackend(focus);
            LuaTable table = LuaMgr.Instance.Env.NewTable();
            if (focus)
            {
                LogSender.Instance.Reconnect();
                NotifyCenter.Instance.Online();
                // Milliseconds in the background, so a 30 s stay gives 30000.
                long cost = (DateTime.Now.Ticks - backendTime) / TimeSpan.TicksPerMillisecond;
                table.Set("hideTime", cost);
            }
            else
            {
                NotifyCenter.Instance.Offline();
                // Marks when the background stay began so the next resume can compute hideTime.
                backendTime = DateTime.Now.Ticks;

            }
            // Lua gets focus every time and hideTime only on resume.
            table.Set("focus", focus);



            LuaMgr.Instance.Call2Lua("appFocus", table);
        }


    }



    void OnApplicationFocus(bool focus)
    {
        if (_v.isEmpty(GameMgr.Instance.CurrentUIScene))
        {
            return;
        }
        if ("Login" == GameMgr.Instance.CurrentUIScene)
        {
            return;
        }

        if (IsFocusOnInputText())
        {
            _l.l("输入框获取焦点中");
            return;
        }

    }



    void showAppStartError(int status)
    {
        if (!ErrorLayer)
        {
            return;
        }
        ErrorLayer.SetActive(true);
        Text txt = ErrorLayer.GetComponentInChildren<Text>();
        if (txt)
        {
            // The status is appended in decimal after the 0x prefix, so status 12 shows as 0x12.
            txt.text = "启动游戏异常0x" + status + ",请退出游戏后重试";
        }

    }

    public void PlatformCallback(string msg)
    {
        _l.l("==============PlatformCallback param:" + msg);

        LuaTable table = LuaMgr.Instance.Env.NewTable();
        // The raw message is passed to Lua's platformCallback under the key data.
        table.Set("data", msg);

        LuaMgr.Instance.Call2Lua("platformCallback", table);
    }

    private void loadImgBg()
    {

        if (!imgAppbgObj)
        {
            return;
        }
        _l.time("appstart", "loadImgBg begin");
        RawImage imgAppbg = imgAppbgObj.AddComponent<RawImage>();
        Uri uri = new Uri(Application.persistentDataPath + "/imgAppbg.jpg");
        // A saved image is loaded asynchronously, and a null texture or the error callback falls
        // back to the bundled imgAppbg resource.
        if (File.Exists(uri.LocalPath))
        {
            this.StartCoroutine(FileUtils.Instance.onloadImage(uri.AbsoluteUri, (string path, Texture2D texture) =>
            {
                if (texture)
                {
                    imgAppbg.texture = texture;
                }
                else
                {
                    imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
                }
            }, () =>
            {
                imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
            }));
        }
        else
        {
            imgAppbg.texture = Resources.Load<Texture2D>("imgAppbg");
        }
        // Logged before the asynchronous load finishes.
        _l.time("appstart", "loadImgBg end");
    }

    private void setMsg(string msg)
    {
        // An empty message leaves the previous text on screen.
        if (this.txtMsg && _v.isNotEmpty(msg))
        {
            this.txtMsg.text = msg;
        }
    }

    private void setBar(double progress)
    {
        if (this.proBar)
        {
            this.usedBar = true;
            // Truncates rather than rounds, so 0.456 becomes 45.
            int progress100 = (int)(progress * 100);
            if (progress100 != this.proBarVal)
            {
                this.proBarVal = progress100;
            }
        }
        // At 1.0 or more, Update stops writing the fill, which keeps the last value it set.
        if (progress >= 1.0)
        {
            this.usedBar = false;
        }

    }
}
