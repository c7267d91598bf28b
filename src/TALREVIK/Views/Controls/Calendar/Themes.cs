/*
 * Ten calendar theme names run 0 to 9, with OfficeBlack as the default value.
 */
namespace TALREVIK.Views.Controls.Calendar
{
    public enum Themes
    {
        OfficeBlack,

        OfficeBlue,

        OfficeSilver,

        AeroNormal,

        Classic,

        LunaHomestead,

        LunaNormal,

        LunaMetallic,

        Royale,

        Zune
    }
}
