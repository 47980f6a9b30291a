/*
 * Loads asset bundles from a local resource folder or from streaming assets, keeps them by name
 * and indexes the prefabs, images and audio clips they hold so assets can be fetched by path.
 * Loading goes through onLoadBundle, which stops the same name loading twice, then loadAB, which
 * resolves the file and hands its bytes back for AssetBundle.LoadFromMemory and indexing. The Load
 * methods lowercase the path, find the owning bundle through the index and load from it. In DESIGN
 * run mode no bundle is loaded: callbacks still fire and the asset getters return null.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.GZip;
using System.Collections.Generic;
using System.Diagnostics;

    public class BundleMgr
    {
        private static string Assets_Modular = "Assets/Modular/";
        private static BundleMgr s_instance = null;

        private bool verifyAbType = false;
        private bool usedDesc = false;
        /// <summary>
        /// Loaded bundles by name; the three maps below send a lowercase asset path to the name of
        /// the first bundle that listed it.
        /// </summary>
        private Dictionary<string, AbObject> m_bundles = new Dictionary<string, AbObject>();
        /// <summary>
        /// Names with a load in progress, each with the handler to run when it ends.
        /// </summary>
        private Dictionary<string, Action> m_prebundles = new Dictionary<string, Action>();
        private Dictionary<string, string> _prefabs = new Dictionary<string, string>();
        private Dictionary<string, string> _images = new Dictionary<string, string>();
        private Dictionary<string, string> _audioClips = new Dictionary<string, string>();
        /// <summary>
        /// Cache of resolved file names, filled only in DEBUG run mode.
        /// </summary>
        private Dictionary<string, string> _abFileNames = new Dictionary<string, string>();
        /// <summary>
        /// Names kept by UnLoadAllBundle; UnloadBundle ignores this set.
        /// </summary>
        private HashSet<string> unloadBundles = new HashSet<string>();

        private BundleMgr()
        {
            // The key comes from API.GetKey and is set once per instance, before any bundle bytes
            // reach CEnc.Dec.
            CEnc.SetKey(API.GetKey());
        }

        /// <summary>
        /// BundleMgr单键
        /// </summary>
        public static BundleMgr Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new BundleMgr();
                }
                return s_instance;
            }
        }
        public void AddDotUnloadBundle(string bundleName)
        {
            if (unloadBundles.Contains(bundleName))
            {
                return;
            }
            unloadBundles.Add(bundleName);
        }

        public IEnumerator LoadBundles(string[] assetBundleName, System.Action<int> process, System.Action finished)
        {
            // Progress starts at 1, so when three names load normally the callback sees 1, 2 and
            // 3.
            int count = 1;
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
                foreach (var item in assetBundleName)
                {
                    process(count++);
                }
                finished();
                yield return new WaitForEndOfFrame();
            }
            else
            {
                foreach (var item in assetBundleName)
                {
                    if (m_bundles.ContainsKey(item))
                    {
                        process(count++);
                        continue;
                    }
                    // Yielding the nested coroutine waits for this load before the next name; if
                    // the name is already loading elsewhere, the nested coroutine ends at once and
                    // this callback replaces the pending one, running when that other load
                    // completes.
                    yield return onLoadBundle(item, () =>
                    {
                        process(count++);
                    });
                }
                finished();
                yield return new WaitForEndOfFrame();
            }
        }

        public void LoadBundle(string assetBundleName, Action callback)
        {
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
                if (_v.isNotNull(callback))
                {
                    callback();
                }
                return;
            }
            //先判断是否已经在该字典里，若存在则直接在该字典里获取该资源。  
            else if (m_bundles.ContainsKey(assetBundleName))
            {
                if (_v.isNotNull(callback))
                {
                    callback();
                }
                return;
            }
            //否则加载
            else
            {
                // BundleMgr is not a MonoBehaviour, so the coroutine runs on LuaMgr.Instance.
                LuaMgr.Instance.StartCoroutine(onLoadBundle(assetBundleName, callback));
            }
        }

        public IEnumerator LoadBundle(string assetBundleName)
        {
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
                yield break;
            }
            //先判断是否已经在该字典里，若存在则直接在该字典里获取该资源。  
            else if (m_bundles.ContainsKey(assetBundleName))
            {
                yield break;
            }
            // An empty handler is passed because onLoadBundle invokes its handler without a null
            // check.
            yield return onLoadBundle(assetBundleName, () => {});
        }

        protected IEnumerator onLoadBundle(string name, Action handler)
        {
            //预加载中
            if (m_prebundles.ContainsKey(name))
            {
                // Only the newest handler for a name runs; a handler replaced here is never
                // called.
                m_prebundles[name] = handler;
                _l.e("preloadBundle 正在加载中!" + name);
                yield break;
            }
            m_prebundles.Add(name, handler);

            AbObject bundle = null;
            if (!m_bundles.ContainsKey(name))
            {
                bundle = new AbObject();
                yield return loadAB(name, (string pathName, byte[] datas) =>
                {
                    // Bytes from files ending in .abc go through CEnc.Dec in place before Unity
                    // reads them.
                    if (pathName.EndsWith(".abc"))
                    {
                        CEnc.Dec(ref datas);
                    }

                    _l.l("LoadFromMemory name:{0}", name);
                    AssetBundle ab = AssetBundle.LoadFromMemory(datas);
                    bundle.Name = name;
                    bundle.Put(ab);
                    string[] names = ab.GetAllAssetNames();
                    // Each asset path lands in at most one map, chosen by its ending, and the
                    // first bundle to list a path keeps it; assets/ui/icon.png goes to _images
                    // under this bundle's name unless another bundle added it first.
                    foreach (var item in names)
                    {
                        //prefab
                        if (item.EndsWith("prefab") && !_prefabs.ContainsKey(item))
                        {
                            _l.l("add prefab:{0}", item);
                            _prefabs.Add(item, name);
                        }
                        //图片
                        else if (!_images.ContainsKey(item) && (item.EndsWith("png") || item.EndsWith("jpg")))
                        {
                            _l.l("add image:{0}", item);
                            _images.Add(item, name);
                        }
                        //音乐文件
                        else if ((item.EndsWith("wav") || item.EndsWith("mp3")) && !_audioClips.ContainsKey(item))
                        {
                            _l.l("add audio clip:{0}", item);
                            _audioClips.Add(item, name);
                        }
                    }
                    _l.l("add ab:{0}", name);
                    // Added only after indexing, so a name in m_bundles always has its assets
                    // findable; if the data callback never runs, the name stays absent.
                    m_bundles.Add(name, bundle);
                });
                yield return new WaitForEndOfFrame();
            }
            else
            {
                bundle = m_bundles[name];
            }
            // The last handler registered for the name, called after loadAB ends, whether or not
            // the data callback added the bundle to m_bundles.
            handler = m_prebundles[name];
            m_prebundles.Remove(name);
            handler();
        }

        /// <summary>
        /// 具体的某个资源
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IEnumerator loadAB(string name, Action<string, byte[]> handler)
        {
            string fileName = name;
            // The file name is the bundle name unless a cached one exists or the mode is DEBUG; in
            // DEBUG, ui/main becomes ui_main, then Md5Util.GetFromString of that plus .abc, which
            // is cached for the next load.
            if (_abFileNames.ContainsKey(name))
            {
                fileName = _abFileNames[name];
            }
            else if (GameMgr.ClientRunMode == ClientRunMode.DEBUG)
            {
                fileName = name.Replace("/", "_");
                fileName = Md5Util.GetFromString(fileName) + ".abc";
                _abFileNames.Add(name, fileName);
            }
            string resPath = "resdata/" + fileName;
            string uri = FileUtils.Instance.GetFullPath(resPath);
            // A copy at the path from FileUtils wins and is turned into an absolute URI; otherwise
            // the same relative path is read from streaming assets.
            if (FileUtils.Instance.ExistFile(uri))
            {
                Uri url = new Uri(uri);
                uri = url.AbsoluteUri;
                _l.l("src:{0},virt dir:{1}", name, uri);
                yield return FileUtils.Instance.onloadData(uri, handler, () =>
                {
                    _l.e("load ab error file:{0},{1}", uri, name);
                });
            }
            else
            {
                Uri url = new Uri(Path.Combine(Application.streamingAssetsPath, resPath));
                _l.l("src:{0},virt dir:{1}", name, url);
                yield return FileUtils.Instance.onloadData(url.AbsoluteUri, handler, () => {
                    _l.e("load ab error:{0},{1}", uri, name);
                });
            }
        }

        /// <summary>
        /// 加载预设，模型
        /// </summary>
        /// <param name="prefabName"></param>
        /// <returns></returns>
        public GameObject LoadPrefab(string prefabName)
        {
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {

            }
            else
            {
                // Lowercased to match the indexed asset paths, so the name must be the full asset
                // path with extension; no Assets/ prefix is added here.
                prefabName = prefabName.ToLower();
                if (_prefabs.ContainsKey(prefabName))
                {
                    string bundleName = _prefabs[prefabName];
                    // A bundle unloaded after indexing leaves its paths in _prefabs, so this check
                    // fails and null is returned without a log.
                    if (m_bundles.ContainsKey(bundleName))
                    {
                        return m_bundles[bundleName].LoadAsset<GameObject>(prefabName);
                    }
                }
                else
                {
                    _l.e("LoadPrefab, bundle not find :" + prefabName);
                }
            }
            return null;
        }

        /// <summary>
        /// 加载精灵图
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public Sprite LoadSprite(string path)
        {
            if (_v.isEmpty(path))
            {
                _l.e("LoadSprite, path is empty. path:" + path);
                return null;
            }
            // Paths without the Assets prefix get Assets/ added and are then lowercased: UI/a.png
            // is looked up as assets/ui/a.png.
            if (!path.StartsWith("Assets"))
            {
                path = "Assets/" + path;
            }
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
            }
            else
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                string bundleName = "";
                path = path.ToLower();
                // An unknown path leaves bundleName empty, so the bundle lookup below fails and
                // the error reports it.
                if (_images.ContainsKey(path))
                {
                    bundleName = _images[path];
                }
                AbObject bundle = null;
                if (m_bundles.ContainsKey(bundleName))
                {
                    bundle = m_bundles[bundleName];
                }
                if (bundle == null)
                {
                    _l.e("LoadSprite, bundle not find :" + bundleName + ",image:" + path);
                    return null;
                }
                // The asset is tried as a Sprite first; if that gives null it is loaded as a
                // Texture2D and wrapped in a Sprite over the whole texture with its pivot at the
                // bottom-left corner.
                Sprite sprite = bundle.LoadAsset<Sprite>(path);
                if (sprite == null)
                {
                    Texture2D texture = bundle.LoadAsset<Texture2D>(path);
                    if (texture == null)
                    {
                        return null;
                    }
                    sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
                }
                // Used is called only when an asset is returned.
                bundle.Used();
                // Elapsed milliseconds are shown as seconds with three decimals, so 12 ms prints
                // 0.012.
                _l.l("加载sprite:" + path + " , 用时:" + (sw.ElapsedMilliseconds * 0.001).ToString("0.000"));
                return sprite;
            }
            return null;
        }

        /// <summary>
        /// 加载贴图
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public Texture2D LoadTexture2D(string path)
        {
            // Same lookup as LoadSprite, but without the empty-path check and without a Sprite
            // attempt.
            if (!path.StartsWith("Assets"))
            {
                path = "Assets/" + path;
            }
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
            }
            else
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                string bundleName = "";
                path = path.ToLower();
                if (_images.ContainsKey(path))
                {
                    bundleName = _images[path];
                }
                AbObject bundle = null;
                if (m_bundles.ContainsKey(bundleName))
                {
                    bundle = m_bundles[bundleName];
                }
                if (bundle == null)
                {
                    _l.e("LoadTexture2D, bundle not find :" + bundleName);
                    return null;
                }
                Texture2D texture = bundle.LoadAsset<Texture2D>(path);
                if (texture == null)
                {
                    return null;
                }
                bundle.Used();
                _l.l("加载 Texture2D:" + path + " , 用时:" + (sw.ElapsedMilliseconds * 0.001).ToString("0.000"));
                return texture;
            }
            return null;
        }

        /// <summary>
        /// 加载音乐文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public AudioClip LoadAudioClip(string path)
        {
            AudioClip clip = null;
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
            }
            else
            {
                // No Assets/ prefix is added here, so AudioPlayer callers pass the full asset path
                // as indexed, such as assets/sound/bgm.mp3 in any letter case.
                path = path.ToLower();
                if (_audioClips.ContainsKey(path))
                {
                    string bundleName = _audioClips[path];
                    if (m_bundles.ContainsKey(bundleName))
                    {
                        clip = m_bundles[bundleName].LoadAsset<AudioClip>(path);
                    }
                    else
                    {
                        _l.e("LoadAudioClip, bundle not find :" + bundleName);
                        return null;
                    }
                }
                else
                {
                    _l.e("LoadAudioClip, clip not find :" + path);
                    return null;
                }
            }
            return clip;
        }

        /// <summary>
        /// 释放当前管理器，删除单键
        /// </summary>
        public static void Dispose()
        {
            // The next Instance access creates a new manager with empty indexes and sets the key
            // again.
            s_instance.UnLoadAllBundle();
            s_instance = null;
        }



        /// <summary>
        /// 释放内存中的所有资源
        /// </summary>
        public void UnLoadAllBundle()
        {
            // Keys are collected and removed after the loop because removing while enumerating a
            // Dictionary throws. Null entries and bundles marked by AddDotUnloadBundle stay.
            List<string> removes = new List<string>();
            foreach (var item in m_bundles)
            {
                if (item.Value != null && !unloadBundles.Contains(item.Key))
                {
                    removes.Add(item.Key);
                    UnityEngine.Debug.Log("unload ab name:" + item.Key);
                    item.Value.Unload();
                }
            }
            // The asset-path maps keep their entries, so lookups for unloaded paths find a bundle
            // name but no bundle and return null.
            foreach (var key in removes)
            {
                m_bundles.Remove(key);
            }
        }
        public void UnloadBundle(string[] abs)
        {
            foreach (var item in abs)
            {
                UnloadBundle(item);
            }
        }
        public void UnloadBundle(string item)
        {
            // Unknown names are ignored; names passed to AddDotUnloadBundle are unloaded here too.
            if (m_bundles.ContainsKey(item))
            {
                m_bundles[item].Unload();
                m_bundles.Remove(item);
            }
        }
        public bool isExistImg(string path)
        {
            if (_v.isEmpty(path))
            {
                return false;
            }
            if (GameMgr.ClientRunMode == ClientRunMode.DESIGN)
            {
                return false;
            }
            if (!path.StartsWith("Assets"))
            {
                path = "Assets/" + path;
            }
            path = path.ToLower();
            // True means the path was indexed by a loaded bundle, even if that bundle was unloaded
            // since; DESIGN mode always gives false.
            return _images.ContainsKey(path);
        }
    }
