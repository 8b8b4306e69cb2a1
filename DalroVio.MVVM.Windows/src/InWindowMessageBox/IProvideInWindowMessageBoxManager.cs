namespace DalroVio.MVVM.Windows.InWindowMessageBox
{
    /// <summary>
    /// Represents an object that can provide an <see cref="InWindowMessageBoxManager"/>.
    /// </summary>
    public interface IProvideInWindowMessageBoxManager
    {
        /// <summary>
        /// Gets the <see cref="InWindowMessageBoxManager"/> that manages all in-window message boxes.
        /// </summary>
        InWindowMessageBoxManager InWindowMessageBoxManager { get; }
    }
}
