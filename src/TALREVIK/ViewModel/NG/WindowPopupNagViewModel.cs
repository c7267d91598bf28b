namespace TALREVIK.ViewModel.NG
{
    /// <summary>
    /// View model of the pop-up purchase nag; the message dialog creates one and nothing shows it.
    /// </summary>
    public class WindowPopupNagViewModel : cBaseWindowModel
    {
    }
}
