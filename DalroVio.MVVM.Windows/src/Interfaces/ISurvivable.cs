using Caliburn.Micro;

namespace DalroVio.MVVM.Windows.Interfaces
{
    /// <inheritdoc />
    /// <summary>
    /// An object that allows an objects survival once deactivated.
    /// </summary>
    public interface ISurvivable : IDeactivate
    {
        /// <summary>
        /// Whether or not the object can survive deactivation
        /// </summary>
        bool CanSurviveDeactivation { get; }
    }
}
