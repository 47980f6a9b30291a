/*
 * Exposes four nested enums of the scroller class to Lua scripts running under XLua. Each wrapper
 * class has a static `__Register` method, which takes the translator that belongs to the given Lua
 * state. It registers no instance members, then publishes each named enum value on the class
 * table, plus a `__CastFrom` function. `__CastFrom` turns argument 1 into a boxed enum value: an
 * integer is cast directly, a string is matched against the member names, and anything else raises
 * a Lua error. The four wrappers differ only in the enum type and its member names.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua binding for `ScrollDirectionEnum`: Lua code sees `Vertical`, `Horizontal` and
    /// `__CastFrom` on the class table.
    /// </summary>
    public class EnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnumWrap 
    {
        /// <summary>
        /// `BeginObjectRegister` and `EndObjectRegister` are called as a pair, and so are
        /// `BeginClassRegister` and `EndClassRegister`; the values and the function are added
        /// between the class pair so they land on the class table being built.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// The translator is looked up per Lua state, so values pushed here belong to that
			// state's object cache.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum);
			// Zero counts and null callbacks mean enum instances get no methods, getters or
			// setters on the Lua side.
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Vertical", EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum.Vertical);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Horizontal", EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum.Horizontal);
			// `__CastFrom` lets Lua build an enum value from a number or a name taken from data,
			// instead of reading a registered constant.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(type, L, translator);
        }

		/// <summary>
		/// The attribute marks this static method as a native Lua callback, so it can be called
		/// from the Lua runtime under ahead-of-time compilation.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only argument 1 is inspected; any further arguments are ignored.
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The integer is cast without a range check, since C# allows any integer in an
				// enum. For example, 0 or 1 yield the named members only if those are their
				// declared values, while 5 yields an unnamed enum value.
				translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnum(L, (EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
		    {
				// Names are tested in declaration order, and only an exact match for a registered
				// name succeeds.
				if (LuaAPI.xlua_is_eq_str(L, 1, "Vertical")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum.Vertical);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "Horizontal")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum.Horizontal);
				}
				else
				{
					// `luaL_error` raises a Lua error and does not return normally; the `return`
					// only satisfies the C# signature.
					return LuaAPI.luaL_error(L, "invalid string for EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum!");
				}
            }
            else
            {
                // Types such as nil, boolean or table end up here, and the message includes the
                // Lua type name that was received.
                return LuaAPI.luaL_error(L, "invalid lua type for EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum! Expect number or string, got + " + lua_type.ToString());
            }

            // Exactly one value, the pushed enum, is returned to Lua on every successful path.
            return 1;
        }
    }
}
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Lua binding for `CellViewPositionEnum`, exposing `Before`, `After` and `__CastFrom`, with
    /// the same registration and cast flow as the wrapper above.
    /// </summary>
    public class EnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnumWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The class table is filled with the two members and the cast function between the
            // begin and end calls.
            Utils.BeginClassRegister(type, L, null, 3, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Before", EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum.Before);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "After", EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum.After);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(type, L, translator);
        }

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// A number is cast without checking it against the declared members, so values
				// other than those of `Before` and `After` still pass through.
				translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnum(L, (EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
		    {
				// A string must equal `Before` or `After`; any other text falls to the error
				// branch.
				if (LuaAPI.xlua_is_eq_str(L, 1, "Before")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum.Before);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "After")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum.After);
				}
				else
				{
					// Unknown names raise a Lua error, so no value is pushed and the caller's code
					// stops at this call unless it is wrapped in pcall.
					return LuaAPI.luaL_error(L, "invalid string for EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum!");
				}
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum! Expect number or string, got + " + lua_type.ToString());
            }

            // Returns the single pushed value.
            return 1;
        }
    }
}
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Lua binding for `ScrollbarVisibilityEnum`, which has three named members plus `__CastFrom`
    /// on its class table.
    /// </summary>
    public class EnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnumWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Registers `OnlyIfNeeded`, `Always` and `Never` as constants, then the cast function,
            // before closing the class registration.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "OnlyIfNeeded", EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.OnlyIfNeeded);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Always", EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.Always);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Never", EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.Never);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(type, L, translator);
        }

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// A numeric argument becomes the enum through a plain cast, with no lookup of
				// member names.
				translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnum(L, (EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
		    {
				// Name matching runs `OnlyIfNeeded`, then `Always`, then `Never`; the first equal
				// string decides the pushed value.
				if (LuaAPI.xlua_is_eq_str(L, 1, "OnlyIfNeeded")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.OnlyIfNeeded);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "Always")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.Always);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "Never")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum.Never);
				}
				else
				{
					// A string that matches none of the three names is rejected with a Lua error.
					return LuaAPI.luaL_error(L, "invalid string for EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum!");
				}
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum! Expect number or string, got + " + lua_type.ToString());
            }

            return 1;
        }
    }
}
namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    /// <summary>
    /// Lua binding for `LoopJumpDirectionEnum`, exposing `Closest`, `Up`, `Down` and `__CastFrom`.
    /// </summary>
    public class EnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnumWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum);
			Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The three direction constants and the cast function are placed on the class table
            // between the begin and end calls.
            Utils.BeginClassRegister(type, L, null, 4, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Closest", EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Closest);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Up", EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Up);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Down", EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Down);
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(type, L, translator);
        }

		[MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// For example, Lua `__CastFrom(2)` pushes whatever member has value 2, or an
				// unnamed value if none is declared.
				translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnum(L, (EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum)LuaAPI.xlua_tointeger(L, 1));
			}
            else if (lua_type == LuaTypes.LUA_TSTRING)
		    {
				// Strings are compared against `Closest`, `Up` and `Down` in that order.
				if (LuaAPI.xlua_is_eq_str(L, 1, "Closest")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Closest);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "Up")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Up);
				}
				else if (LuaAPI.xlua_is_eq_str(L, 1, "Down")) 
				{
					translator.PushEnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnum(L, EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum.Down);
				}
				else
				{
					// Any other string raises a Lua error naming this enum type.
					return LuaAPI.luaL_error(L, "invalid string for EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum!");
				}
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum! Expect number or string, got + " + lua_type.ToString());
            }

            // One result is left on the Lua stack for the caller.
            return 1;
        }
    }
}
