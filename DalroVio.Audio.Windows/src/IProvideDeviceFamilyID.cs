namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Provides a numeric identifier for the device family.
    /// </summary>
    public interface IProvideDeviceFamilyID
    {
        /// <summary>
        /// Gets the device family identifier.
        /// </summary>
        /// <returns>System.Int32.</returns>
        int GetDeviceFamilyId();
    }
}
