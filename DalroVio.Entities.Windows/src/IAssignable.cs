namespace DalroVio.Entities.Windows
{
    /// <summary>
    /// Lets UI and logic check assignment without knowing the concrete component type.
    /// </summary>
    public interface IAssignable
    {
        /// <summary>
        /// Indicates if this component has been assigned or not
        /// </summary>
        bool IsAssigned { get; }
    }
}
