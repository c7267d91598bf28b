using System.Windows;

namespace TALREVIK.Views.Dialogs
{
    /// <summary>
    /// The message dialog; its view model is a MessageDialogViewModel.
    /// </summary>
    public partial class MessageDialog : Window
    {
        public MessageDialog()
        {
            InitializeComponent();
        }
    }
}
