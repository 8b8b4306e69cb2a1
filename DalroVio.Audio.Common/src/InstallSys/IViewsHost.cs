using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Common.InstallSys
{
    /// <summary>
    /// A views host that can be preferred and reports its redundancy priority.
    /// </summary>
    public interface IViewsHost : ICanBePreferred, DalroVio.Entities.IProvideUniqueId, DalroVio.Entities.IEntity
    {
        /// <summary>
        /// True when the user keeps the system from being deployed to this host.
        /// </summary>
        DalroVio.Entities.Components.Generic.IEditableComponent<bool> Excluded { get; }

        RedundancyPriorityStatus GetRedundancyPriorityStatus();
    }
}
