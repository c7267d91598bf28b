/*
 * Ten search target kinds, 0 to 9 in order, with Other last.
 */
namespace BelbeRio.JunkBase
{
    public enum SearchingTypes
    {
        Services,
        Folders,
        Files,
        Shortcut,
        ScheduledTask,
        Registry,
        IE,
        Firefox,
        Chrome,
        Other
    }
}
