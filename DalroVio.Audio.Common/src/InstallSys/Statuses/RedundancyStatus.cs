/*
 * Keeps an ordered list of redundancy priority entries, created empty by the constructor, and
 * deep-copies it by cloning every entry.
 */
using DalroVio.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class RedundancyStatus : ICloneable<RedundancyStatus>
    {
        #region Public Properties

        /// <summary>
        /// Public setter, so the list can be replaced; assigning null here would make Clone throw,
        /// because Select needs a list.
        /// </summary>
        public List<RedundancyPriorityStatus> Priority { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public RedundancyStatus()
        {
            Priority = new List<RedundancyPriorityStatus>();
        }

        #endregion Public Constructors

        #region Public Methods

        public RedundancyStatus Clone()
        {
            return new RedundancyStatus
            {
                Priority = Priority.Select(x => x.Clone()).ToList()
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
