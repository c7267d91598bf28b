/*
 * Message dialog kinds run 0 to 3, with None as the default value.
 */
namespace TALREVIK.ViewModel.Dialogs
{
    public enum MessageDialogType
    {
        None,
        OK,
        YesNo,
        YesNoCancel,
    }
}
