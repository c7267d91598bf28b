/*
 * Search box modes, where Instant is 0 and the default value.
 */
namespace TALREVIK.View.Controls
{
    public enum SearchTextBoxMode
    {
        Instant,
        Regular
    }
}
