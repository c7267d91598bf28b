using System.Windows;

namespace TALREVIK.Views.Dialogs
{
    /// <summary>
    /// The offer of another product; its view model is an OfferAppDialogViewModel.
    /// </summary>
    public partial class OfferAppDialog : Window
    {
        public OfferAppDialog()
        {
            InitializeComponent();
        }
    }
}
