/*
 * Builds bundle archives under resdata, in the streaming assets folder or the data folder, and
 * loads them through BundleMgr's coroutines. It then checks lookups, unloading, run modes and
 * audio playback. ResData gives the path that a bundle name maps to. Run.Zip writes entries whose
 * bytes come from Run.Png and Run.Wav. Loading is asynchronous, so each test runs frames with
 * Run.Until before it queries the loaded assets.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BundleTests
{
    static string ResData(string root, string file) { return Path.Combine(root, "resdata", file); }

    [Fact]
    public void LoadBundles_IndexesPrefabsImagesAndClipsByPathInAnyCase()
    {
        Run.Fresh();
        // The bundle name keeps its slash, so ui/main is a file inside a ui folder. Entry names
        // are full asset paths in mixed case.
        Run.Zip(ResData(Application.streamingAssetsPath, "ui/main"), ("Assets/UI/Panel.prefab", new byte[1]), ("Assets/UI/Icon.png", Run.Png(8, 4)));
        Run.Zip(ResData(Application.streamingAssetsPath, "audio"), ("Assets/Audio/Click.wav", Run.Wav(0.5)));
        List<int> counts = new List<int>();
        int finished = 0;
        // Already loading: LoadBundles' handler replaces this one and still counts "ui/main".
        BundleMgr.Instance.LoadBundle("ui/main", () => { });
        // LoadBundles reports a running count after each bundle, 1 and then 2 here, and calls its
        // finish callback once.
        LuaMgr.Instance.StartCoroutine(BundleMgr.Instance.LoadBundles(new[] { "ui/main", "audio" }, counts.Add, () => finished++));
        Run.Until(() => finished > 0);
        // The extra frame lets any late callback land before counts and finished are checked.
        Engine.RunFrame();
        Assert.Equal(new[] { 1, 2 }, counts);
        Assert.Equal(1, finished);

        BundleMgr bundles = BundleMgr.Instance;
        // Lookups ignore case and accept a path with or without the leading Assets/. A prefab's
        // name is its file name, lowercased, without the extension.
        Assert.Equal("panel", bundles.LoadPrefab("Assets/UI/Panel.PREFAB").name);
        Assert.Equal(8, bundles.LoadSprite("UI/Icon.png").texture.width);
        Assert.Equal(4, bundles.LoadTexture2D("Assets/ui/icon.png").height);
        Assert.Equal(0.5f, bundles.LoadAudioClip("Assets/Audio/CLICK.wav").length, 3);
        Assert.True(bundles.isExistImg("UI/Icon.png"));
        // A missing path and the empty path both give null rather than throwing.
        Assert.Null(bundles.LoadSprite("UI/Missing.png"));
        Assert.Null(bundles.LoadSprite(""));
        Assert.Null(bundles.LoadAudioClip("Assets/Audio/Missing.wav"));

        // Unloading ui/main drops both its image and its prefab. The audio bundle, marked with
        // AddDotUnloadBundle, survives UnLoadAllBundle.
        bundles.UnloadBundle("ui/main");
        Assert.Null(bundles.LoadTexture2D("UI/Icon.png"));
        Assert.Null(bundles.LoadPrefab("Assets/UI/Panel.prefab"));
        bundles.AddDotUnloadBundle("audio");
        bundles.UnLoadAllBundle();
        Assert.NotNull(bundles.LoadAudioClip("Assets/Audio/Click.wav"));
    }

    [Fact]
    public void RunModes_DebugReadsTheMd5NameWithTheDataCopyFirstAndDesignLoadsNothing()
    {
        try
        {
            Run.Fresh();
            // In DEBUG the bundle file is named by the hash plus .abc, and the copy in the
            // writable data folder wins over streaming assets. The result is the 16-pixel-wide
            // image, not the 8-pixel one.
            GameMgr.ClientRunMode = ClientRunMode.DEBUG;
            // The MD5 of "ui_main", the name with "/" as "_".
            string file = "94b99b0b9089d2ed4141f368036b9492.abc";
            Run.Zip(ResData(Application.streamingAssetsPath, file), ("assets/ui/icon.png", Run.Png(8, 4)));
            Run.Zip(ResData(FileUtils.Instance.WritablePath, file), ("assets/ui/icon.png", Run.Png(16, 16)));
            Run.LoadBundle("ui/main");
            Assert.Equal(16, BundleMgr.Instance.LoadTexture2D("UI/Icon.png").width);

            // In DESIGN, LoadBundles counts the bundle before any frame runs and loads nothing,
            // and lookups give null even for ui/main loaded above.
            GameMgr.ClientRunMode = ClientRunMode.DESIGN;
            List<int> counts = new List<int>();
            LuaMgr.Instance.StartCoroutine(BundleMgr.Instance.LoadBundles(new[] { "ui/other" }, counts.Add, () => { }));
            Assert.Equal(new[] { 1 }, counts);
            Assert.Null(BundleMgr.Instance.LoadTexture2D("UI/Icon.png"));
        }
        finally
        {
            // ClientRunMode is static, so it is reset to RELEASE for the tests that follow.
            GameMgr.ClientRunMode = ClientRunMode.RELEASE;
        }
    }

    [Fact]
    public void Audio_PlaysPooledEffectsAndLoopingMusic()
    {
        Run.Fresh();
        Run.Zip(ResData(Application.streamingAssetsPath, "audio"), ("Assets/Audio/Click.wav", Run.Wav(0.05)), ("Assets/Audio/Theme.wav", Run.Wav(0.05)));
        Run.LoadBundle("audio");
        AudioMgr audio = AudioMgr.Instance;
        // A volume set before playing applies to the effect sources created afterwards.
        audio.SetEfxVolume(0.5f);
        audio.PlayEfx("Assets/Audio/Click.wav");
        audio.PlayEfx("Assets/Audio/Click.wav");
        audio.PlayMusic("Assets/Audio/Theme.wav");
        Transform player = Object.FindObjectOfType<AudioPlayer>().transform;
        // There are two sources for the two overlapping clicks and one for music, so the player
        // has three children.
        Assert.Equal(3, player.childCount);
        Assert.Equal(0.5f, Source(player, 0).volume);
        // The clips last 0.05 s, so the effects end. The music loops, so after one more frame its
        // source is still playing.
        Run.Until(() => !Source(player, 0).isPlaying && !Source(player, 1).isPlaying);
        Engine.RunFrame();
        Assert.True(Source(player, 2).isPlaying);

        // Both effect sources are idle now, so a third click reuses one and the child count stays
        // at 3.
        audio.PlayEfx("Assets/Audio/Click.wav", 10);
        Assert.Equal(3, player.childCount);
        audio.SetEfxVolume(0);
        // Setting the effect volume to 0 stops any effect that is playing.
        Assert.False(Source(player, 0).isPlaying || Source(player, 1).isPlaying);
        audio.StopMusic();
        Assert.False(Source(player, 2).isPlaying);

        // After Release, the next PlayMusic creates a new player, whose first child is the music
        // source.
        audio.Release();
        AudioMgr.Instance.PlayMusic("Assets/Audio/Theme.wav");
        Transform newPlayer = Object.FindObjectOfType<AudioPlayer>().transform;
        Assert.NotSame(player, newPlayer);
        Assert.True(Source(newPlayer, 0).isPlaying);
    }

    static AudioSource Source(Transform player, int node) { return player.GetChild(node).gameObject.GetComponent<AudioSource>(); }
}
