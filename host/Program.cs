// The start: a short console program that does Unity's part. It sets the two folders, says what each
// scene holds, as its scene file would, loads UpgradeScene and runs frames, about 60 a second. Each
// line on standard input is what the OS or the native platform sends: `pause`, `resume` or
// `callback TEXT`. After each line, and before it stops, it prints what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>What the current scene shows: its message, bar, error layer and background.</summary>
    public static Text Message;
    public static Image Bar;
    public static GameObject ErrorLayer;
    public static GameObject Background;

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- STREAMING_ASSETS_DIR DATA_DIR");
            return 2;
        }
        Application.streamingAssetsPath = Path.GetFullPath(args[0]);
        Application.persistentDataPath = Path.GetFullPath(args[1]);
        RegisterScenes();
        SceneManager.LoadSceneAsync("UpgradeScene");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!lines.IsCompleted)
        {
            Frame();
            while (lines.TryTake(out string line))
            {
                Handle(line.Trim());
                Print();
            }
        }
        for (Stopwatch second = Stopwatch.StartNew(); second.ElapsedMilliseconds < 1000;) Frame();
        Print();
        return 0;
    }

    /// <summary>What each scene holds, as its scene file would.</summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene("UpgradeScene", () => BuildStartScene(SceneType.UPDATE));
        Engine.RegisterScene("MainScene", () => BuildStartScene(SceneType.MAIN));
        Engine.RegisterScene("ReloadingScene", () =>
        {
            Message = null;
            Bar = null;
            ErrorLayer = null;
            new GameObject("ReloadingScene").AddComponent<ReloadingScene>().imgAppbgObj = Background = NewBackground();
        });
    }

    static void Frame()
    {
        Engine.RunFrame();
        Thread.Sleep(16);
    }

    static void Handle(string line)
    {
        if (line == "pause") Engine.SendApplicationPause(true);
        else if (line == "resume") Engine.SendApplicationPause(false);
        else if (line.StartsWith("callback ")) Engine.SendMessage(PlatformUtil.Instance.CallUnityObjectName, "PlatformCallback", line.Substring(9));
        else Console.Error.WriteLine("unknown line: " + line);
    }

    static void BuildStartScene(SceneType sceneType)
    {
        StartScene scene = new GameObject("StartScene").AddComponent<StartScene>();
        scene.sceneType = sceneType;
        scene.txtMsg = Message = new GameObject("txtMsg").AddComponent<Text>();
        scene.proBar = Bar = new GameObject("proBar").AddComponent<Image>();
        scene.ErrorLayer = ErrorLayer = new GameObject("ErrorLayer");
        ErrorLayer.SetActive(false);
        GameObject errorText = new GameObject("txtError");
        errorText.transform.SetParent(ErrorLayer.transform);
        errorText.AddComponent<Text>();
        scene.imgAppbgObj = Background = NewBackground();
    }

    static GameObject NewBackground()
    {
        GameObject go = new GameObject("imgAppbg");
        go.AddComponent<BgAutoAdaptionImage>();
        return go;
    }

    static void Print()
    {
        Console.WriteLine("== screen: " + Engine.ActiveScene);
        if (Message) Console.WriteLine("   message: " + Message.text);
        if (Bar) Console.WriteLine("   bar: " + Bar.fillAmount);
        if (ErrorLayer && ErrorLayer.activeSelf) Console.WriteLine("   error: " + ErrorLayer.GetComponentInChildren<Text>().text);
        RawImage image = Background ? Background.GetComponent<RawImage>() : null;
        if (image && image.texture)
        {
            Console.WriteLine("   background: " + image.texture.width + "x" + image.texture.height + ", scale " + Background.transform.localScale.x);
        }
        foreach (string box in GUILayout.Boxes) Console.WriteLine("   box: " + box);
    }
}
