using Caliburn.Micro;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <summary>
    /// When implemented, the shutdown manager would automatically queue the resulting
    /// shutdown task before exiting the application.
    /// </summary>
    public interface IHaveShutdownTask
    {
        /// <summary>
        /// Gets the shutdown task.
        /// </summary>
        /// <returns>A coroutine that represents the shutdown task.</returns>
        IResult GetShutdownTask();
    }
}
