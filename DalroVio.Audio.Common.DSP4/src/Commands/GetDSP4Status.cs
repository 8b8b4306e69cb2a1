using DalroVio.Network;
using DalroVio.Audio.Common.DSP4.Commands;

namespace DalroVio.Audio.Common.DSP4.Commands
{
    /// <summary>
    /// Get status command
    /// </summary>
    public class GetDSP4Status : AggregatedCommand
    {
        #region Ctors
        /// <summary>
        /// Aggregate get status command
        /// </summary>
        public GetDSP4Status()
            : base(new GetStatus())
        {
        }
        #endregion
    }
}
