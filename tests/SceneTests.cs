/*
 * Checks UpgradeScene's background image and its scale, and the logout path through
 * ReloadingScene. BackgroundSize and ScaleOn each start with Run.Fresh, so every call sees new
 * folders. Each test restores the static settings it changes in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    [Fact]
    public void Background_IsTheDataFolderImageOrElseThePlaceholder()
    {
        // With no file or an unreadable one, the background is the 16 by 9 placeholder. A valid
        // PNG header gives the image's own size, even under a .jpg name.
        Assert.Equal((16, 9), BackgroundSize(null));
        Assert.Equal((30, 20), BackgroundSize(Run.Png(30, 20)));
        Assert.Equal((16, 9), BackgroundSize(Encoding.UTF8.GetBytes("not an image")));
    }

    static (int, int) BackgroundSize(byte[] imgAppbg)
    {
        Run.Fresh();
        // WritablePath is joined without a separator, so it must end with one.
        if (imgAppbg != null) File.WriteAllBytes(FileUtils.Instance.WritablePath + "imgAppbg.jpg", imgAppbg);
        Run.Scene("UpgradeScene");
        // The RawImage and its texture appear some frames after the scene loads, so the test waits
        // for both.
        Run.Until(() => Program.Background.GetComponent<RawImage>() && Program.Background.GetComponent<RawImage>().texture);
        Texture texture = Program.Background.GetComponent<RawImage>().texture;
        return (texture.width, texture.height);
    }

    [Fact]
    public void Logout_ReloadsIntoMainSceneOrUpgradeSceneWithLuaAfresh()
    {
        try
        {
            // main records its type in mainArg. Logout passes through ReloadingScene and lands in
            // MainScene with a new Lua state, so the upgradeArg set at boot is gone.
            Run.Boot("function upgradeMain(status) upgradeArg = status end function main(type) mainArg = type end");
            HashSet<string> scenes = new HashSet<string>();
            LuaMgr.Instance.Env.DoString("CS.LuaMgr.Instance:StartCoroutine(CS.ReloadingScene.Logout())");
            Run.Until(() =>
            {
                scenes.Add(Engine.ActiveScene);
                return Run.Lua<string>("mainArg") == "MAIN";
            });
            Assert.Equal("MainScene", Engine.ActiveScene);
            Assert.Contains("ReloadingScene", scenes);
            Assert.Null(Run.Lua<string>("upgradeArg"));

            // With NextScene set to UpgradeScene, the game boots again and upgradeMain gets status
            // 1.
            LuaMgr.Instance.Env.DoString("CS.ReloadingScene.NextScene = 'UpgradeScene' CS.LuaMgr.Instance:StartCoroutine(CS.ReloadingScene.Logout())");
            Run.Until(() => Run.Lua<string>("upgradeArg") == "1");
            Assert.Equal("UpgradeScene", Engine.ActiveScene);
        }
        finally
        {
            ReloadingScene.NextScene = "MainScene";
        }
    }

    [Fact]
    public void BackgroundScale_IsHowManyTimesWiderTheScreenIsThan16By9()
    {
        try
        {
            // 2340/1080 is 2.1667 and 16/9 is 1.7778, so the scale is 2.1667/1.7778 = 1.22. A 1024
            // by 768 screen is narrower than 16:9 and is held at 1.
            Assert.Equal(1.22f, ScaleOn(2340, 1080), 2);
            Assert.Equal(1f, ScaleOn(1024, 768));
        }
        finally
        {
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    static float ScaleOn(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Run.Fresh();
        Run.Scene("UpgradeScene");
        // One frame after the load lets the scene apply the scale before it is read.
        Engine.RunFrame();
        return Program.Background.transform.localScale.x;
    }
}
