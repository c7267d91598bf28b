/*
 * Window contract with Close, a nullable dialog result, a modal show and an untyped owner.
 */
namespace TALREVIK.Views.Controls
{
    public interface IChildWindow
    {
        void Close();

        bool? DialogResult { get; set; }

        bool? ShowDialog();

        void SetOwner(object window);
    }
}
