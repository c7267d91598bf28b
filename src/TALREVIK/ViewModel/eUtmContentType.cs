/*
 * Has only Unknown (0), so any other value names no member.
 */
namespace TALREVIK.ViewModel
{
    public enum eUtmContentType
    {
        Unknown,
    }
}
