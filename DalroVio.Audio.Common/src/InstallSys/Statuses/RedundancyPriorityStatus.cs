/*
 * Pairs an id with a redundancy server type as one entry of a redundancy priority list, and clones
 * itself.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class RedundancyPriorityStatus : ICloneable<RedundancyPriorityStatus>
    {
        #region Public Properties

        public uint Id { get; set; }

        public RedundancyServerType Type { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// RedundancyStatus.Clone calls this for each entry of its priority list.
        /// </summary>
        public RedundancyPriorityStatus Clone()
        {
            return new RedundancyPriorityStatus
            {
                Id = Id,
                Type = Type
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
