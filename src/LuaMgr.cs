using System;
using UnityEngine;
using XLua;

/// <summary>
/// Owns the Lua environment. It lives on the "LuaMgr" object, which outlives scene loads, so the
/// coroutines that Lua and BundleMgr start on it go on.
/// </summary>
public class LuaMgr : MonoBehaviour
{
    public static bool IS_LUA_DISPOSE = false;
    /// <summary>
    /// Where require finds scripts, set by GameMgr.InitSearchPath.
    /// </summary>
    public static string SearchPath = "";
    private static LuaMgr s_instance = null;

    public LuaEnv Env = new LuaEnv();

    public static LuaMgr Instance
    {
        get
        {
            if (!s_instance)
            {
                GameObject go = new GameObject("LuaMgr");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<LuaMgr>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Runs main.lua; require "a.b" finds a/b.lua under the search path.
    /// </summary>
    public void Init()
    {
        Env.Global.Get<LuaTable>("package").Set("path", SearchPath + "?.lua");
        Env.DoString("require \"main\"");
        IS_LUA_DISPOSE = false;
    }

    public Action<string> getGlobalFun(string name)
    {
        LuaFunction fun = Env.Global.Get<LuaFunction>(name);
        return (param) => fun.Call(param);
    }

    public void Call2Lua(string name, LuaTable table)
    {
        LuaFunction fun = Env.Global.Get<LuaFunction>(name);
        if (fun == null)
        {
            _l.e("Call2Lua, lua function not find:{0}", name);
            return;
        }
        fun.Call(table);
    }

    /// <summary>
    /// Disposes the environment and puts a new empty one in its place.
    /// </summary>
    public void DisposeLua()
    {
        Env.Dispose();
        Env = new LuaEnv();
        IS_LUA_DISPOSE = true;
    }
}
