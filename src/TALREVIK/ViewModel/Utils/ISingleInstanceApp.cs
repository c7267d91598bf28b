/*
 * Declares a one-method contract that takes a command-line argument list and returns a bool.
 */
using System.Collections.Generic;

namespace TALREVIK.ViewModel.Utils
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
