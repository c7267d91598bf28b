namespace TALREVIK.ViewModel
{
    /// <summary>
    /// Base of the window and row view models; its commands can always run.
    /// </summary>
    public class cBaseWindowModel : BaseNotifyViewModel
    {
        public bool CanExecute
        {
            get { return true; }
        }
    }
}
