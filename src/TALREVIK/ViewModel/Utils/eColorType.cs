/*
 * Color kinds run 1 to 9 in order, Content is 4, and default 0 names no member.
 */
namespace TALREVIK.ViewModel.Utils
{
    public enum eColorType
    {
        Image = 1,
        Count = 2,
        Level = 3,
        Content=4,
        Percent = 5,
        WebRadio = 6,
        Startup = 7,
        CleanPercent = 8,
        HeadingPercent = 9
    }
}
