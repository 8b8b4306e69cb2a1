namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Auto test execution types
    /// </summary>
    public enum AutoTestType
    {
        /// <summary>
        /// Runs device discovery.
        /// </summary>
        Discovery,
        /// <summary>
        /// Adds entities.
        /// </summary>
        AddEntities,
        /// <summary>
        /// Shows or hides entities.
        /// </summary>
        ShowHide,
        /// <summary>
        /// Sets the editable state.
        /// </summary>
        SetEditableState,
        /// <summary>
        /// Reads the editable state back.
        /// </summary>
        ReadEditableState,
        /// <summary>
        /// Removes entities.
        /// </summary>
        RemoveEntities,
        /// <summary>
        /// Resets entities.
        /// </summary>
        ResetEntities,
        /// <summary>
        /// Manages the state of the network interfaces.
        /// </summary>
        NetworkInterfacesStateManage,
        /// <summary>
        /// Shows and hides the details of each entity.
        /// </summary>
        ShowHideDetails,
        /// <summary>
        /// Saves the entities' settings.
        /// </summary>
        SaveSettings,
        /// <summary>
        /// Restores the entities' default settings.
        /// </summary>
        RestoreDefault
    }
}

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Represents an auto test executable object
    /// </summary>
    public interface ICanDoAutoTests
    {
        /// <summary>
        /// The method used to execute auto tests
        /// Needs to be called to start execution of auto test orders
        /// </summary>
        /// <param name="testType"></param>
        /// <param name="parameter"></param>
        /// <returns>Returns a bool that determines if the test passed</returns>
        bool ExecuteAutoTest(AutoTestType testType, object parameter);
    }
}
