/*
 * Window contract holding only Close and a nullable DialogResult, with no show method.
 */
namespace TALREVIK.Views.Controls
{
    public interface IMainWindow
    {
        void Close();

        bool? DialogResult { get; set; }
    }
}
