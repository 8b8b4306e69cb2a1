namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Get the Device Thresholds
    /// </summary>
    public class GetThresholds : BaseGetCommand
    {
        /// <summary>
        ///  Constructor of GetThresholds
        /// </summary>
        public GetThresholds() : base(null)
        {
        }
    }
}
