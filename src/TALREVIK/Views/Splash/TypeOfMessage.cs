/*
 * Splash message levels, where Success is 0 and the default, Warning is 1 and Error is 2.
 */
namespace TALREVIK.Views.Splash
{
    public  enum TypeOfMessage
    {
        Success,
        Warning,
        Error
    }
}
