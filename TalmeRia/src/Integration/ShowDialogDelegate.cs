using System.Windows.Forms;

namespace TalmeRia.Integration
{
    /// <summary>
    /// Represents a method that shows a modal dialog for the given owner window.
    /// </summary>
    /// <param name="owner">The window that owns the dialog.</param>
    /// <returns>The result chosen in the dialog.</returns>
    public delegate DialogResult ShowDialogDelegate(IWin32Window owner);
}
