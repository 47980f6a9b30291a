// Stand-in for xLua, which no package registry serves: the registration calls that generated
// wrappers make, and the Lua API that they call, on KeraLua (NLua's Lua 5.4).
using System;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public static class Utils
    {
        /// <summary>BeginClassRegister leaves the class table on the top of the stack.</summary>
        public const int CLS_IDX = -1;

        // Values of a wrapped enum are NLua objects with NLua's own metatable: the object side has
        // nothing to register.
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1) { }

        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer, LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer) { }

        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            KeraLua.Lua.FromIntPtr(L).CreateTable(0, class_field_count);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            int table = lua.AbsIndex(idx);
            lua.PushString(name);
            translator.PushAny(L, obj);
            lua.RawSet(table);
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            int table = lua.AbsIndex(idx);
            KeraLua.LuaFunction function = state => func(state);
            ObjectTranslatorPool.Instance.Find(L).functions.Add(function);
            lua.PushString(name);
            lua.PushCFunction(function);
            lua.RawSet(table);
        }

        /// <summary>Pops the class table and stands it at CS.namespace.type, a nested type under its outer type.</summary>
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            lua.GetField(KeraLua.LuaRegistry.Index, "xlua_classes");
            lua.Rotate(-2, 1);
            lua.SetField(-2, type.FullName.Replace('+', '.'));
            lua.Pop(1);
        }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    public static class Lua
    {
        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)KeraLua.Lua.FromIntPtr(L).Type(index); }

        public static long xlua_tointeger(IntPtr L, int index) { return (long)KeraLua.Lua.FromIntPtr(L).ToNumber(index); }

        public static bool xlua_is_eq_str(IntPtr L, int index, string str)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            return lua.Type(index) == KeraLua.LuaType.String && lua.ToString(index, false) == str;
        }

        /// <summary>Raises the Lua error, with the caller's position, in the calling script.</summary>
        public static int luaL_error(IntPtr L, string message) { return KeraLua.Lua.FromIntPtr(L).Error("{0}", message); }
    }
}
