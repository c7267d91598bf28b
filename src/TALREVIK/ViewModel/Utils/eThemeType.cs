/*
 * DarkTheme is 1 and LightTheme is 2, so default 0 names no theme.
 */
namespace TALREVIK.ViewModel.Utils
{
    public enum eThemeType
    {
        DarkTheme = 1,
        LightTheme
    }
}
