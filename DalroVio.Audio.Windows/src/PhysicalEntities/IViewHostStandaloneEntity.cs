/*
 * Declares a standalone views host entity: it tracks a ViewsHostStatus, supports both workspace
 * sides, hosts views and can be preferred, alongside the common entity interfaces, and adds only
 * its numeric host id.
 */
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using System.ComponentModel;

namespace DalroVio.Audio.Windows.PhysicalEntities
{
    public interface IViewHostStandaloneEntity :
        IInstSysStatusAware<ViewsHostStatus>, 
        ISupportBothWorkspaceSides, 
        IViewsHost,
        DalroVio.Entities.Interfaces.ICanBePreferred,
        IEntity, 
        INotifyPropertyChanged, 
        IProvideUniqueId, 
        ISupportReset, 
        IComponentContainer, 
        IStatusAware, 
        IViewModelable, 
        IProvideViewModelGroupId, 
        IProvideName, 
        ISupportEventDrivenCondition, 
        IProvideEventSourceType
    {
        /// <summary>
        /// Unsigned and get-only here, so callers can read the id but not change it through this
        /// interface.
        /// </summary>
        uint ViewsHostId { get; }        
    }
}
