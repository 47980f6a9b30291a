// Stand-in for the EnhancedScroller asset-store package: only the four enums that the Lua wrappers in
// src/XLua/CSObjectWrap expose, their values in the order the wrappers register them.
namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        public enum CellViewPositionEnum { Before, After }
        public enum ScrollbarVisibilityEnum { OnlyIfNeeded, Always, Never }
        public enum LoopJumpDirectionEnum { Closest, Up, Down }
    }
}
