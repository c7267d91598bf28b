/*
 * Has the same members as IChildWindow but is a separate type, so neither converts to the other.
 */
namespace TALREVIK.Views.Controls
{
    public interface IChildWindowNested
    {
        void Close();

        bool? DialogResult { get; set; }

        bool? ShowDialog();

        void SetOwner(object window);
    }
}
