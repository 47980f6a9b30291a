/*
 * Boots the game through UpgradeScene on generated lua.zip archives and checks what reaches Lua
 * and the screen. Each test starts from Run.Fresh or Run.Boot, which give new folders and a
 * first-start state. It then runs frames with Run.Until and reads Lua globals back through
 * Run.Lua. MainLua defines the three Lua functions that the C# side calls, and each one stores its
 * argument in a global that the test can read.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    /// <summary>
    /// upgradeMain also sets CurrentUIScene to 'Hall'. appFocus counts its calls in focusCalls, so
    /// the last test can see that a pause sent while the scene is Login never reached Lua.
    /// </summary>
    const string MainLua = @"
function upgradeMain(status) upgradeArg = status; CS.GameMgr.Instance.CurrentUIScene = 'Hall' end
function appFocus(t) focusCalls = (focusCalls or 0) + 1; focus = t.focus; hideTime = t.hideTime end
function platformCallback(t) platformData = t.data end";

    [Fact]
    public void Boot_UnpacksTheScriptsShowingProgressThenCallsUpgradeMain()
    {
        Run.Fresh();
        // main.lua requires game/entry.lua, so entryLoaded proves that the required module was
        // found among the unpacked entries. With two entries, progress passes through (1/2), which
        // is where the 0.5 fill comes from.
        Run.Zip(Path.Combine(Application.streamingAssetsPath, "lua.zip"),
            ("main.lua", Encoding.UTF8.GetBytes("require 'game.entry'" + MainLua)), ("game/entry.lua", Encoding.UTF8.GetBytes("entryLoaded = true")));
        List<string> messages = new List<string>();
        List<float> fills = new List<float>();
        // The scene load is not waited on with Run.Scene, so the loop below can sample the message
        // and bar from the first frames of unpacking.
        SceneManager.LoadSceneAsync("UpgradeScene");
        Run.Until(() =>
        {
            // Both objects are tested before they are read, because they exist only once the scene
            // has built them.
            if (Program.Message) messages.Add(Program.Message.text);
            if (Program.Bar) fills.Add(Program.Bar.fillAmount);
            return Run.Lua<string>("upgradeArg") != null;
        });
        Assert.Contains("解压脚本中(1/2)", messages);
        Assert.Contains(0.5f, fills);
        // The final message replaces the unpacking progress text, and the status passed to
        // upgradeMain reads back as "1".
        Assert.Equal("检查版本中。。。", Program.Message.text);
        Assert.Equal("1", Run.Lua<string>("upgradeArg"));
        Assert.True(Run.Lua<bool>("entryLoaded"));
    }

    [Fact]
    public void PauseResumeAndPlatformMessages_ReachLuaOutsideLogin()
    {
        Run.Boot(MainLua);
        // A pause reaches appFocus with focus false. hideTime counts the milliseconds spent
        // hidden, so the 300 ms sleep must show up as at least 300.
        Engine.SendApplicationPause(true);
        Assert.False(Run.Lua<bool>("focus"));
        Thread.Sleep(300);
        Engine.SendApplicationPause(false);
        Assert.True(Run.Lua<bool>("focus"));
        Assert.InRange(Run.Lua<long>("hideTime"), 300, 3000);

        // The {0} in the payload must arrive verbatim in platformData.
        Engine.SendMessage(PlatformUtil.Instance.CallUnityObjectName, "PlatformCallback", "hello {0}");
        Assert.Equal("hello {0}", Run.Lua<string>("platformData"));

        // With the UI scene set to Login the pause is dropped, so focusCalls stays at 2, from the
        // pause and resume above.
        GameMgr.Instance.CurrentUIScene = "Login";
        Engine.SendApplicationPause(true);
        Assert.Equal(2, Run.Lua<long>("focusCalls"));
    }

    [Fact]
    public void MissingArchive_IsTriedThreeTimesThenShowsTheError()
    {
        // No lua.zip exists, so unpacking fails. releaseScriptCount ends at 2 after the three
        // tries the test name gives, because it counts from 0.
        Run.Fresh();
        Run.Scene("UpgradeScene");
        Run.Until(() => Program.ErrorLayer.activeSelf);
        Assert.Equal("启动游戏异常0x2,请退出游戏后重试", Program.ErrorLayer.GetComponentInChildren<Text>().text);
        Assert.Equal(2, GameMgr.Instance.releaseScriptCount);
    }

    [Fact]
    public void BrokenArchive_GivesStatus3()
    {
        Run.Fresh();
        // A file that is not a zip makes releaseScript report 3 through its last callback, and
        // isReleaseScript stays false.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "lua.zip"), "not a zip archive");
        int status = 0;
        // The coroutine runs on LuaMgr without any scene. status starts at 0 so that Until waits
        // for any result.
        LuaMgr.Instance.StartCoroutine(GameMgr.Instance.releaseScript(msg => { }, progress => { }, result => status = result));
        Run.Until(() => status != 0);
        Assert.Equal(3, status);
        Assert.False(GameMgr.Instance.isReleaseScript);
    }

    [Fact]
    public void Overlay_ShowsFpsPingAndLuaMemoryWhilePrinting()
    {
        Run.Fresh();
        Run.Scene("UpgradeScene");
        // The FPS text is refreshed every 100 ms.
        Run.Until(() => GUILayout.Boxes.Count > 0 && GUILayout.Boxes[0] != "");
        // The first box holds FPS and ping; the second holds the Lua memory in kilobytes.
        Assert.Matches(@"FPS:\d+, PING:0$", GUILayout.Boxes[0]);
        Assert.Matches(@"^Lua Memory:\d+Kb$", GUILayout.Boxes[1]);
        // With isPrint false, one frame draws no boxes. The finally block sets it back because the
        // state outlives this test.
        _l.isPrint = false;
        try
        {
            Engine.RunFrame();
            Assert.Empty(GUILayout.Boxes);
        }
        finally
        {
            _l.isPrint = true;
        }
    }
}
