using System.Windows.Input;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// An interface to handle preview key down messages.
    /// </summary>
    public interface IHandlePreviewKeyDown
    {
        /// <summary>
        /// Called when a preview key down is sent to this instance.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e);
    }
}
