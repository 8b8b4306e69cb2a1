/*
 * Holds a measured double that is only reported from the remote side. A second Meter can be
 * attached through SecondaryMeter.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Components
{
    public class Meter : StandardRemoteComponent<double>, IStatusAgnostic
    {
        public Meter SecondaryMeter { get; set; }

        #region Constructors
        /// <summary>
        /// Uses "Meter" as the default name.
        /// </summary>
        public Meter(IComponentContainer container, IStateDetails<double> stateDetails)
            : this(container, stateDetails, "Meter")
        { }

        public Meter(IComponentContainer container, IStateDetails<double> stateDetails, string name)
            : base(container, stateDetails, name)
        { }

        #endregion
    }
}
