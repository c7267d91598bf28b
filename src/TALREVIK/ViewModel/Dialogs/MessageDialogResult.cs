namespace TALREVIK.ViewModel.Dialogs
{
    /// <summary>
    /// The button that closed a message dialog.
    /// </summary>
    public enum MessageDialogResult
    {
        OK,
        Yes,
        No,
        Cancel
    }
}
