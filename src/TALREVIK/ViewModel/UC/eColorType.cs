/*
 * Percent is 4 here, unlike 5 in Utils.eColorType, and 0 is unnamed.
 */
namespace TALREVIK.ViewModel.UC
{
    public enum eColorType
    {
        Image = 1,
        Count = 2,
        Level = 3,
        Percent = 4
    }
}
