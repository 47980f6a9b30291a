/*
 * Checks that the generated wrappers for the scroller's four enums reach Lua under CS by their
 * full names. Each value must be readable by name and through __CastFrom, from either its index or
 * its name. Errors from __CastFrom must surface as Lua errors that pcall catches, with the type's
 * full name in the message.
 */
using EnhancedUI.EnhancedScroller;
using Xunit;

public class LuaWrapperTests
{
    [Fact]
    public void ScrollerEnums_ReachLuaByNameNumberAndString()
    {
        // The loop checks that the first two values differ. It also checks that __CastFrom(i - 1)
        // and __CastFrom(name) both equal E[name], so the 0-based index follows the listed order.
        // The returned Horizontal must come back to C# as the enum value.
        object[] results = LuaMgr.Instance.Env.DoString(@"
local S = CS.EnhancedUI.EnhancedScroller.EnhancedScroller
local ok = true
for name, values in pairs({ScrollDirectionEnum = {'Vertical', 'Horizontal'}, CellViewPositionEnum = {'Before', 'After'},
        ScrollbarVisibilityEnum = {'OnlyIfNeeded', 'Always', 'Never'}, LoopJumpDirectionEnum = {'Closest', 'Up', 'Down'}}) do
    local E = S[name]
    ok = ok and E[values[1]] ~= E[values[2]]
    for i, value in ipairs(values) do
        ok = ok and E.__CastFrom(i - 1) == E[value] and E.__CastFrom(value) == E[value]
    end
end
return ok, S.ScrollDirectionEnum.Horizontal");
        Assert.Equal(true, results[0]);
        Assert.Equal(EnhancedScroller.ScrollDirectionEnum.Horizontal, results[1]);
    }

    [Theory]
    [InlineData("ScrollDirectionEnum")]
    [InlineData("CellViewPositionEnum")]
    [InlineData("ScrollbarVisibilityEnum")]
    [InlineData("LoopJumpDirectionEnum")]
    public void CastFrom_RaisesALuaErrorForOtherStringsAndTypes(string name)
    {
        object[] errors = LuaMgr.Instance.Env.DoString("local E = CS.EnhancedUI.EnhancedScroller.EnhancedScroller." + name + @"
return select(2, pcall(E.__CastFrom, 'Sideways')), select(2, pcall(E.__CastFrom, {}))");
        string type = "EnhancedUI.EnhancedScroller.EnhancedScroller." + name;
        Assert.Equal("invalid string for " + type + "!", errors[0]);
        // The message is compared exactly as the wrapper raises it, '+ LUA_TTABLE' included.
        Assert.Equal("invalid lua type for " + type + "! Expect number or string, got + LUA_TTABLE", errors[1]);
    }
}
