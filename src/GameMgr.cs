using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Game-wide state, and the unpacking of the Lua scripts from StreamingAssets/lua.zip into the data
/// folder.
/// </summary>
public class GameMgr
{
    public static ClientRunMode ClientRunMode = ClientRunMode.RELEASE;
    private static GameMgr s_instance = null;

    public bool isReleaseScript = false;
    public int releaseScriptCount = 0;
    /// <summary>
    /// Set by Lua to the UI scene it shows.
    /// </summary>
    public string CurrentUIScene = "";

    public static GameMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new GameMgr();
            }
            return s_instance;
        }
    }

    public void InitSearchPath()
    {
        LuaMgr.SearchPath = FileUtils.Instance.WritablePath + "lua/";
    }

    /// <summary>
    /// Unpacks lua.zip under WritablePath + "lua/", one entry a frame, with a message and the
    /// progress for each. status gets 1 when done, 2 when the archive is missing or unreadable, 3
    /// when it is broken.
    /// </summary>
    public IEnumerator releaseScript(Action<string> msg, Action<double> progress, Action<int> status, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        byte[] data = null;
        Uri uri = new Uri(Path.Combine(Application.streamingAssetsPath, "lua.zip"));
        yield return FileUtils.Instance.onloadData(uri.AbsoluteUri, (path, bytes) => data = bytes, () => { });
        if (data == null)
        {
            status(2);
            yield break;
        }
        ZipFile zip = null;
        if (!unzip(() => zip = new ZipFile(new MemoryStream(data))))
        {
            status(3);
            yield break;
        }
        string dir = FileUtils.Instance.WritablePath + "lua/";
        for (int i = 0; i < zip.Count; i++)
        {
            ZipEntry entry = zip[i];
            if (entry.IsFile && !unzip(() => writeEntry(zip, entry, dir + entry.Name)))
            {
                status(3);
                yield break;
            }
            msg(string.Format("解压脚本中({0}/{1})", i + 1, zip.Count));
            progress((i + 1) / (double)zip.Count);
            yield return null;
        }
        isReleaseScript = true;
        status(1);
    }

    private static void writeEntry(ZipFile zip, ZipEntry entry, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (Stream input = zip.GetInputStream(entry))
        using (FileStream output = File.Create(path))
        {
            input.CopyTo(output);
        }
    }

    private static bool unzip(Action action)
    {
        try
        {
            action();
            return true;
        }
        catch (Exception e) when (e is ZipException || e is IOException)
        {
            _l.e("releaseScript error:{0}", e.Message);
            return false;
        }
    }
}
