using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The writable data folder, and files read through the engine's web request, which also reaches
/// the streaming assets that sit inside the package on a phone.
/// </summary>
public class FileUtils
{
    private static FileUtils s_instance = null;

    public static FileUtils Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new FileUtils();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// persistentDataPath with a trailing "/", made when missing.
    /// </summary>
    public string WritablePath
    {
        get
        {
            string path = Application.persistentDataPath + "/";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    public string GetFullPath(string relativePath)
    {
        return WritablePath + relativePath;
    }

    public bool ExistFile(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// Reads a file:// URI; handler gets the URI and the bytes, and onError is called when the file
    /// can't be read.
    /// </summary>
    public IEnumerator onloadData(string uri, Action<string, byte[]> handler, Action onError)
    {
        UnityWebRequest request = UnityWebRequest.Get(uri);
        yield return request.SendWebRequest();
        if (_v.isNotEmpty(request.error))
        {
            _l.e("onloadData error:{0},{1}", uri, request.error);
            onError();
            yield break;
        }
        handler(uri, request.downloadHandler.data);
    }

    /// <summary>
    /// As onloadData, with the bytes read as an image: handler gets null when they are no image.
    /// </summary>
    public IEnumerator onloadImage(string uri, Action<string, Texture2D> handler, Action onError)
    {
        return onloadData(uri, (path, bytes) =>
        {
            Texture2D texture = new Texture2D(2, 2);
            handler(path, texture.LoadImage(bytes) ? texture : null);
        }, onError);
    }
}
