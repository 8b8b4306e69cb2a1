namespace DalroVio.UI.Interface
{
    /// <summary>
    /// The window that lists the items found out of sync with their cloud copy, where the user chooses
    /// for each whether to read the cloud copy or write the local one.
    /// </summary>
    public interface IDesyncWindow
    {
        /// <summary>
        /// Called each time the choice of a row changes, so the window can weigh all the choices made
        /// </summary>
        void EvaluateAllSelections();
    }
}
