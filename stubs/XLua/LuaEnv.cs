// Stand-in for xLua, which no package registry serves: a small replacement written from its callers.
// NLua does the work: the Lua state, the values that cross and C# reflection.
using System;
using System.Collections.Generic;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        // CS reaches C# types by full name, namespaces as nested tables; the class tables that
        // wrappers register (Utils.EndClassRegister) are found first.
        const string CSRoot = @"
luanet.load_assembly(...)
local import_type, registered = luanet.import_type, {}
debug.getregistry().xlua_classes = registered
local function space(path, class)
    return setmetatable({}, {
        __index = function(t, k)
            local full = path and path .. '.' .. k or k
            if registered[full] == nil and class then return class[k] end
            local v = registered[full] or space(full, import_type(full))
            rawset(t, k, v)
            return v
        end,
        __newindex = class,
        __call = class and function(_, ...) return class(...) end})
end
CS = space()";

        static readonly KeraLua.LuaFunction print = Print;
        readonly NLua.Lua lua = new NLua.Lua();

        public IntPtr L { get { return lua.State.Handle; } }
        public LuaTable Global { get; }
        /// <summary>Kilobytes in use.</summary>
        public int Memroy { get { return lua.State.GarbageCollector(KeraLua.LuaGC.Count, 0); } }

        public LuaEnv()
        {
            ObjectTranslatorPool.Instance.Add(L, new ObjectTranslator(lua));
            lua.LoadCLRPackage();
            lua.State.Register("print", print);
            lua.LoadString(CSRoot, "CS").Call(typeof(LuaEnv).Assembly.GetName().Name);
            Global = new LuaTable(lua.GetTable("_G"));
            CSObjectWrap.XLuaGenAutoRegister.Init(this);
        }

        public object[] DoString(string chunk, string chunkName = "chunk") { return lua.DoString(chunk, chunkName); }

        public LuaTable NewTable() { return new LuaTable((NLua.LuaTable)lua.DoString("return {}")[0]); }

        public void Dispose()
        {
            ObjectTranslatorPool.Instance.Remove(L);
            lua.Dispose();
        }

        /// <summary>print goes to Debug.Log, its values joined by tabs.</summary>
        static int Print(IntPtr L)
        {
            KeraLua.Lua state = KeraLua.Lua.FromIntPtr(L);
            string[] texts = new string[state.GetTop()];
            for (int i = 0; i < texts.Length; i++) texts[i] = state.ToString(i + 1, true);
            UnityEngine.Debug.Log(string.Join("\t", texts));
            return 0;
        }

        internal static object ToLua(object value)
        {
            return value is LuaTable table ? table.table : value is LuaFunction function ? function.function : value;
        }

        internal static object FromLua(object value)
        {
            return value is NLua.LuaTable table ? new LuaTable(table) : value is NLua.LuaFunction function ? new LuaFunction(function) : value;
        }
    }

    public class LuaTable
    {
        internal readonly NLua.LuaTable table;
        internal LuaTable(NLua.LuaTable table) { this.table = table; }

        public void Set<TKey, TValue>(TKey key, TValue value) { table[key] = LuaEnv.ToLua(value); }

        public T Get<T>(string key)
        {
            object value = LuaEnv.FromLua(table[key]);
            return value == null ? default(T) : value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class LuaFunction
    {
        internal readonly NLua.LuaFunction function;
        internal LuaFunction(NLua.LuaFunction function) { this.function = function; }

        public object[] Call(params object[] args) { return function.Call(Array.ConvertAll(args, LuaEnv.ToLua)); }
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();
        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator) { translators[L] = translator; }
        internal void Remove(IntPtr L) { translators.Remove(L); }

        /// <summary>The translator of the state that L belongs to, a coroutine's included.</summary>
        public ObjectTranslator Find(IntPtr L) { return translators[KeraLua.Lua.FromIntPtr(L).MainThread.Handle]; }
    }

    public partial class ObjectTranslator
    {
        readonly NLua.Lua lua;
        /// <summary>Keeps the functions registered with Utils.RegisterFunc alive as long as the state.</summary>
        internal readonly List<KeraLua.LuaFunction> functions = new List<KeraLua.LuaFunction>();

        internal ObjectTranslator(NLua.Lua lua) { this.lua = lua; }

        /// <summary>Through NLua's push: an enum compares equal by value in Lua and comes back as the enum.</summary>
        public void PushAny(IntPtr L, object o)
        {
            lua.Push(o);
            if (L != lua.State.Handle) lua.State.XMove(KeraLua.Lua.FromIntPtr(L), 1);
        }
    }
}
