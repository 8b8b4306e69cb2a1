using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Entities.PhysicalEntities
{
    /// <summary>
    /// A level knob wired to a GPI: it sets the gain of the zones and sub-zones it controls and
    /// reaches the install-system server as an event trigger, an event handler and a knob.
    /// </summary>
    public interface ILevelEntity : DalroVio.Audio.Common.Windows.PhysicalEntities.IPhysicalEntity,
        DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlZones,
        DalroVio.Audio.Common.Windows.PhysicalEntities.ICanControlSubZones,
        IInstSysStatusAware<EventTriggerStatus>, IInstSysStatusAware<EventHandlerStatus>, IInstSysStatusAware<KnobStatus>
    {
    }
}
