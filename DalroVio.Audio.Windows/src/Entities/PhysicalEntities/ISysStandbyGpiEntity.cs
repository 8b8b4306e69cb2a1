using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
    /// <summary>
    /// A GPI that puts the whole system in standby; it reaches the install-system server as an
    /// event trigger, an event handler and a knob.
    /// </summary>
    public interface ISysStandbyGpiEntity : DalroVio.Audio.Common.Windows.PhysicalEntities.IPhysicalEntity,
        IInstSysStatusAware<EventTriggerStatus>, IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<KnobStatus>
    {
    }
}
