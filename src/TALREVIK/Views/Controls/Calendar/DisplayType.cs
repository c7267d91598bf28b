/*
 * Month is 0, Year 1 and Decade 2, with Month as the default value.
 */
namespace TALREVIK.Views.Controls.Calendar
{
    public enum DisplayType
    {
        Month = 0,

        Year = 1,

        Decade = 2
    }
}
