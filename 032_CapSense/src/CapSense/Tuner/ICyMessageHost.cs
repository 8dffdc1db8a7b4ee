/*
 * Declares a window that can show an error, a yes/no/cancel question or an OK/cancel question,
 * each built from a format and its arguments.
 */
using System.Windows.Forms;

namespace CapSense.Tuner
{
    public interface ICyMessageHost : IWin32Window
    {
        void ShowError(string format, params string[] args);
        DialogResult ShowYesNoCancel(string format, params string[] args);
        DialogResult ShowOkCancel(string format, params string[] args);
    }
}
