/*
 * Ties one parametric band to a numbered slot on the device and turns each parameter edit into a
 * protocol command. Every setter narrows its value to float, casts AmplifierIndex to byte, targets
 * CHANNEL_A and hands the command to InvokeCommand. Enabling first resends all current editable
 * parameters and then sends the enable command. Two static converters translate filter types in
 * each direction, and IPALEqualizer uses the inbound one when applying device dumps.
 */
using System;
using IPALProtocol.Commands;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using IPALParameters = IPALCommon.ProtocolData.IPALParameters;

namespace DalroVio.Audio.Models.Ipal.IPAL.Equalizer
{
    public class IPALParametricFilter : ParametricFilter
    {
        /// <summary>
        /// Device slot, 0 to 15 as assigned by IPALEqualizer from filter positions 1 to 16. It is
        /// sent as a byte in every command.
        /// </summary>
        public int AmplifierIndex { get; private set; }

        public IPALParametricFilter(string blockId, IComponentContainer parent, int amplifierIndex)
            : base(blockId, null, parent)
        {
            AmplifierIndex = amplifierIndex;
        }
        
        /// <summary>
        /// The cast to float means the device receives the value rounded to single precision; the
        /// other numeric setters do the same.
        /// </summary>
        public override void FrequencyInvokeCommand(double value)
        {
            InvokeCommand(new SetParametricFilterFrequencyCommand((float)value,
            (byte)AmplifierIndex, IPALParameters.FilterChannels.CHANNEL_A));
        }

        public override void GainInvokeCommand(double value)
        {
            InvokeCommand(new SetParametricFilterGainCommand((float)value,
            (byte)AmplifierIndex, IPALParameters.FilterChannels.CHANNEL_A));
        }

        public override void QInvokeCommand(double value)
        {
            InvokeCommand(new SetParametricFilterQCommand((float)value,
            (byte)AmplifierIndex, IPALParameters.FilterChannels.CHANNEL_A));
        }

        public override void SlopeInvokeCommand(double value)
        {
            InvokeCommand(new SetParametricFilterSlopeCommand((float)value,
            (byte)AmplifierIndex, IPALParameters.FilterChannels.CHANNEL_A));
        }

        /// <summary>
        /// The local type is converted before sending, and any type outside the eight mapped ones
        /// goes out as PEAK.
        /// </summary>
        public override void TypeInvokeCommand(ParametricFilterType value)
        {
            InvokeCommand(new SetParametricFilterTypeCommand(ParametricTypeConverter(value), 
            (byte)AmplifierIndex,IPALParameters.FilterChannels.CHANNEL_A));
        }

        /// <summary>
        /// When enabling, the five editable values are sent first, so the band already holds the
        /// current settings when the enable command follows. Disabling sends only the disable
        /// command.
        /// </summary>
        public override void EnableInvokeCommand(bool value)
        {
            if (value)
            {
                Frequency.InvokeCommand(Frequency.EditableState);
                Type.InvokeCommand(Type.EditableState);
                Gain.InvokeCommand(Gain.EditableState);
                Q.InvokeCommand(Q.EditableState);
                Slope.InvokeCommand(Slope.EditableState);
            }
            
            InvokeCommand(new SetParametricFilterEnabledCommand(
                value ? IPALParameters.EnableDisableType.ENABLE : IPALParameters.EnableDisableType.DISABLE, 
                (byte)AmplifierIndex,IPALParameters.FilterChannels.CHANNEL_A));
        }

        /// <summary>
        /// Maps the eight shared filter types one to one onto protocol types; any other value
        /// becomes PEAK rather than failing.
        /// </summary>
        public static IPALParameters.ParametricFilterType ParametricTypeConverter(ParametricFilterType type) =>
            type switch
            {
                ParametricFilterType.CO8   => IPALParameters.ParametricFilterType.CO8,
                ParametricFilterType.PEAK  => IPALParameters.ParametricFilterType.PEAK,
                ParametricFilterType.CO1   => IPALParameters.ParametricFilterType.CO1,
                ParametricFilterType.CO2   => IPALParameters.ParametricFilterType.CO2,
                ParametricFilterType.CO3   => IPALParameters.ParametricFilterType.CO3,
                ParametricFilterType.CO4   => IPALParameters.ParametricFilterType.CO4,
                ParametricFilterType.CO512 => IPALParameters.ParametricFilterType.CO512,
                ParametricFilterType.CO16  => IPALParameters.ParametricFilterType.CO16,
                _                          => IPALParameters.ParametricFilterType.PEAK
            };

        /// <summary>
        /// Inverse of the converter above; unknown protocol values also fall back to PEAK.
        /// </summary>
        public static ParametricFilterType ParametricTypeConverter(IPALParameters.ParametricFilterType type) =>
            type switch
            {
                IPALParameters.ParametricFilterType.CO8   => ParametricFilterType.CO8,
                IPALParameters.ParametricFilterType.PEAK  => ParametricFilterType.PEAK,
                IPALParameters.ParametricFilterType.CO1   => ParametricFilterType.CO1,
                IPALParameters.ParametricFilterType.CO2   => ParametricFilterType.CO2,
                IPALParameters.ParametricFilterType.CO3   => ParametricFilterType.CO3,
                IPALParameters.ParametricFilterType.CO4   => ParametricFilterType.CO4,
                IPALParameters.ParametricFilterType.CO512 => ParametricFilterType.CO512,
                IPALParameters.ParametricFilterType.CO16  => ParametricFilterType.CO16,
                _                           => ParametricFilterType.PEAK
            };
    }
}
