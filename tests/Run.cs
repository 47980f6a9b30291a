using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one world per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the program as the host does, on new folders for each test.</summary>
static class Run
{
    static Run() { Program.RegisterScenes(); }

    /// <summary>Empty folders, and the game's state as at a first start.</summary>
    public static void Fresh()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.streamingAssetsPath = Directory.CreateDirectory(Path.Combine(root, "StreamingAssets")).FullName;
        Application.persistentDataPath = Path.Combine(root, "data");
        GameMgr.Instance.isReleaseScript = false;
        GameMgr.Instance.releaseScriptCount = 0;
        GameMgr.Instance.CurrentUIScene = "";
        LuaMgr.Instance.DisposeLua();
        // Dispose needs an instance to release.
        _ = BundleMgr.Instance;
        BundleMgr.Dispose();
    }

    /// <summary>Boots UpgradeScene on a lua.zip with this main.lua, until upgradeMain has run.</summary>
    public static void Boot(string mainLua)
    {
        Fresh();
        Zip(Path.Combine(Application.streamingAssetsPath, "lua.zip"), ("main.lua", Encoding.UTF8.GetBytes(mainLua)));
        Scene("UpgradeScene");
        Until(() => Lua<string>("upgradeArg") == "1");
    }

    public static void Scene(string name)
    {
        AsyncOperation load = SceneManager.LoadSceneAsync(name);
        Until(() => load.isDone);
    }

    /// <summary>Runs frames until done, for five seconds at most.</summary>
    public static void Until(Func<bool> done)
    {
        for (Stopwatch clock = Stopwatch.StartNew(); !done() && clock.Elapsed.TotalSeconds < 5; Thread.Sleep(2)) Engine.RunFrame();
        Assert.True(done(), "timed out");
    }

    /// <summary>Loads the bundle the way Lua does, through LoadBundle's coroutine on LuaMgr.</summary>
    public static void LoadBundle(string name)
    {
        bool loaded = false;
        BundleMgr.Instance.LoadBundle(name, () => loaded = true);
        Until(() => loaded);
    }

    public static T Lua<T>(string name) { return LuaMgr.Instance.Env.Global.Get<T>(name); }

    public static void Zip(string path, params (string name, byte[] data)[] entries)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach ((string name, byte[] data) in entries)
        {
            using Stream stream = zip.CreateEntry(name).Open();
            stream.Write(data);
        }
    }

    /// <summary>A PNG's signature and header, which is all that the engine stand-in reads.</summary>
    public static byte[] Png(int width, int height)
    {
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 0, 0, 0, 0, 0 };
        png[18] = (byte)(width >> 8); png[19] = (byte)width;
        png[22] = (byte)(height >> 8); png[23] = (byte)height;
        return png;
    }

    /// <summary>Silence as an 8 kHz, 8-bit mono WAV file.</summary>
    public static byte[] Wav(double seconds)
    {
        int size = (int)(8000 * seconds);
        MemoryStream wav = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(wav);
        writer.Write(Encoding.ASCII.GetBytes("RIFF")); writer.Write(36 + size); writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        writer.Write(16); writer.Write((short)1); writer.Write((short)1); writer.Write(8000); writer.Write(8000); writer.Write((short)1); writer.Write((short)8);
        writer.Write(Encoding.ASCII.GetBytes("data")); writer.Write(size); writer.Write(new byte[size]);
        return wav.ToArray();
    }
}
