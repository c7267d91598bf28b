using System.Windows.Controls;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// The toolbox screen: the other products on offer (its DataContext is a ToolBoxViewModel).
    /// </summary>
    public partial class ucToolBox : UserControl
    {
        public ucToolBox()
        {
            InitializeComponent();
        }
    }
}
