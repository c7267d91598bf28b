/*
 * Four scroll directions, from LeftToRight at 0 through BottomToTop at 3.
 */
namespace TALREVIK.Views.Controls.MarqueeTextControl
{
    public enum MarqueeType
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }
}
