using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Extensions.HealthPlus.Enums;
using DalroVio.BaseImplementations;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// One input of the inputs dashboard: its type (Dante, AES67, AES3, Analog...), state and
    /// the detail text of that state.
    /// </summary>
    public class InputItem : PropertyChangedBase
    {
        private InputItemStatus m_status;
        private string m_type;
        private string m_details;

        /// <param name="entity">The amplifier the input belongs to.</param>
        /// <param name="source">The input.</param>
        /// <param name="name">The text of the row.</param>
        public InputItem(RemoteableEntity entity, ISignalSource source, string name)
        {
            Entity = entity;
            Source = source;
            Name = name;
            m_type = getInputType(source);
        }

        public RemoteableEntity Entity { get; }

        public ISignalSource Source { get; }

        public string Name { get; }

        /// <summary>The input's peak level; NaN while the device gives none.</summary>
        public double Level => Source?.VPeak?.IsRemoteStateValid == true ? Source.VPeak.RemoteState : double.NaN;

        /// <summary>
        /// Reads the input's state again: active while it has a signal, passive while it has none,
        /// missing while the amplifier gives no reading (not connected, or no signal presence known).
        /// An input the user ignores stays ignored.
        /// </summary>
        public void Refresh()
        {
            if (Status == InputItemStatus.Ignored)
            {
                return;
            }

            var presence = Source?.SignalPresence;
            if (Entity == null || !Entity.IsLinkActive || presence == null || !presence.IsRemoteStateValid)
            {
                Status = InputItemStatus.Missing;
                return;
            }

            Status = presence.RemoteState ? InputItemStatus.Active : InputItemStatus.Passive;
        }

        /// <summary>The type of an input, as the legends match it: Dante, AES3, Analog or its kind's name.</summary>
        private static string getInputType(ISignalSource source)
        {
            switch (source)
            {
                case AES3SignalSource _:
                    return "AES3";
                case AnalogSignalSource _:
                    return "Analog";
                case DigitalSignalSource _:
                    return "Dante";
                case null:
                    return null;
                default:
                    return source.GetType().Name.Replace("SignalSource", string.Empty);
            }
        }

        public InputItemStatus Status
        {
            get => m_status;
            set => SetPropertyValueWithPropertyEvents(value, ref m_status);
        }

        /// <summary>
        /// Input type name; the legend filters match it by prefix
        /// </summary>
        public string Type
        {
            get => m_type;
            set => SetPropertyValueWithPropertyEvents(value, ref m_type);
        }

        public string Details
        {
            get => m_details;
            set => SetPropertyValueWithPropertyEvents(value, ref m_details);
        }
    }
}
