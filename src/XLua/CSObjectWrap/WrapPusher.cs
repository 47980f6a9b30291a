/*
 * Pushes values of the four EnhancedScroller enums onto the Lua state L, one method per enum, each
 * handing the value straight to PushAny; RealStatePtr is an alias for IntPtr, the raw pointer to
 * that state.
 */
using RealStatePtr = System.IntPtr;

namespace XLua
{
    /// <summary>
    /// The pushers that the enum wrappers call.
    /// </summary>
    public partial class ObjectTranslator
    {
        public void PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollDirectionEnum(RealStatePtr L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollDirectionEnum val)
        {
            // No conversion happens here: the enum goes to PushAny as it is, so all four methods
            // push alike.
            PushAny(L, val);
        }

        public void PushEnhancedUIEnhancedScrollerEnhancedScrollerCellViewPositionEnum(RealStatePtr L, EnhancedUI.EnhancedScroller.EnhancedScroller.CellViewPositionEnum val)
        {
            PushAny(L, val);
        }

        public void PushEnhancedUIEnhancedScrollerEnhancedScrollerScrollbarVisibilityEnum(RealStatePtr L, EnhancedUI.EnhancedScroller.EnhancedScroller.ScrollbarVisibilityEnum val)
        {
            PushAny(L, val);
        }

        public void PushEnhancedUIEnhancedScrollerEnhancedScrollerLoopJumpDirectionEnum(RealStatePtr L, EnhancedUI.EnhancedScroller.EnhancedScroller.LoopJumpDirectionEnum val)
        {
            PushAny(L, val);
        }
    }
}
