using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One amplifier of the mains page: its rack and the mains values its device reads (phases,
    /// voltage, current, and the power they draw), read again each time the page refreshes
    /// (<see cref="Refresh"/>). A value the device does not give is NaN.
    /// </summary>
    public class MainsAmplifierData : PropertyChangedBase
    {
        public MainsAmplifierData(RemoteableEntity entity)
        {
            Entity = entity;
        }

        /// <summary>The system's amplifier.</summary>
        public RemoteableEntity Entity { get; }

        /// <summary>The rack the amplifier is in, or null.</summary>
        public IRack Rack => (Entity as IRackableEntity)?.LinkedRack;

        /// <summary>The number of mains phases the amplifier is fed by.</summary>
        public double Phase => Entity is IProvideMainsPhases phases && phases.MainsPhases?.IsRemoteStateValid == true
            ? phases.MainsPhases.RemoteState
            : double.NaN;

        /// <summary>The mains voltage (V).</summary>
        public double Voltage => Entity is IProvideMains mains && mains.MainsVoltage?.IsRemoteStateValid == true
            ? mains.MainsVoltage.RemoteState
            : double.NaN;

        /// <summary>The mains current (A).</summary>
        public double Current => Entity is IProvideMains mains && mains.MainsCurrent?.IsRemoteStateValid == true
            ? mains.MainsCurrent.RemoteState
            : double.NaN;

        /// <summary>The power drawn from the mains (VA): voltage times current.</summary>
        public double Power => Voltage * Current;

        /// <summary>Tells the page that the values may have changed.</summary>
        public void Refresh()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
