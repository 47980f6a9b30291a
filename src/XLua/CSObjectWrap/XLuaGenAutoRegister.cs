namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Registers the generated wrappers on each new LuaEnv, so their class tables stand under CS
    /// before any script runs.
    /// </summary>
    public static class XLuaGenAutoRegister
    {
        public static void Init(LuaEnv luaenv)
        {
            EnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnumWrap.__Register(luaenv.L);
            EnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnumWrap.__Register(luaenv.L);
            EnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnumWrap.__Register(luaenv.L);
            EnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnumWrap.__Register(luaenv.L);
        }
    }
}
