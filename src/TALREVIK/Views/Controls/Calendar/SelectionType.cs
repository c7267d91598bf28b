/*
 * Single is 0, Multiple 1 and Week 2, with Single as the default.
 */
namespace TALREVIK.Views.Controls.Calendar
{
    public enum SelectionType
    {
        Single = 0,

        Multiple = 1,

        Week = 2
    }
}
