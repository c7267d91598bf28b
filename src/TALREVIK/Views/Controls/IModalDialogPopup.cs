using System.Windows.Controls;


namespace TALREVIK.Views.Controls
{
    /// <summary>
    /// Contract for a popup that hosts one Control and is shown or hidden through IsOpen.
    /// </summary>
    public interface IModalDialogPopup
    {
        /// <summary>
        /// Gets/Sets host-ed content among the group of controls in popup.
        /// </summary>
        Control HostedContent { get; set; }

        /// <summary>
        /// Gets/Sets boolean flag to open or close the Modal Dialog Popup.
        /// </summary>
        bool IsOpen { get; set; }

        /// <summary>
        /// Gets/Sets title of the Modal Dialog Popup
        /// </summary>
        string Title { get; set; }
    }
}
