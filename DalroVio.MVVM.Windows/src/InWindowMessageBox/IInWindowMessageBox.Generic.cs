namespace DalroVio.MVVM.Windows.InWindowMessageBox
{
    /// <summary>
    /// Represents an in window messages box that is aware of its potential result.
    /// </summary>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    public interface IInWindowMessageBox<out TResult> : IInWindowMessageBox
    {
        /// <summary>
        /// Gets the result of the message box.
        /// </summary>
        TResult Result { get; }
    }
}
