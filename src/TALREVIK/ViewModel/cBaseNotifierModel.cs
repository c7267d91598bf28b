namespace TALREVIK.ViewModel
{
    /// <summary>
    /// Base of the tray pop-ups' view models; the pop-up leaves how it was closed in
    /// oNotifierDlgResult.
    /// </summary>
    public class cBaseNotifierModel : BaseNotifyViewModel
    {
        public eNotifierDlgResult oNotifierDlgResult;
    }
}
