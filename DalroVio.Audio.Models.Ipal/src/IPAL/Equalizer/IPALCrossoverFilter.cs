/*
 * Adapts the generic crossover filter to the IPAL amplifier protocol: each parameter change
 * becomes a protocol command addressed to one amplifier index and always to filter channel
 * Filter1. The frequency, slope and alignment hooks each send one command, and the enable hook may
 * resend all three before the enable or disable command. Two static converters map alignments
 * between the IPAL filter types and the common crossover alignments in both directions, so
 * commands and device readings share one vocabulary.
 */
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using System;

namespace DalroVio.Audio.Models.Ipal.IPAL.Equalizer
{
    public class IPALCrossoverFilter : CrossoverFilter
    {
        /// <summary>
        /// Amplifier addressed by every command from this filter; set only in the constructor.
        /// </summary>
        public int AmplifierIndex { get; private set; }

        public override bool IsEnabled
        {
            get
            {
                return base.IsEnabled;
            }
            // Assigned values are discarded, so reading IsEnabled always returns whatever the base
            // implementation reports.
            set
            {
            }
        }

        /// <summary>
        /// The filter kind defaults to high-pass when the caller gives none.
        /// </summary>
        public IPALCrossoverFilter(string blockId, IComponentContainer parent, int amplifierIndex, StateDetailsEnum kind = StateDetailsEnum.KindHighPass)
            : base(blockId, null, parent, kind)
        {
            AmplifierIndex = amplifierIndex;
        }

        public override void FrequencyInvokeCommand(double value)
        {
            // The value is narrowed to Single, and the index to Byte; in the default unchecked
            // context an index of 256 would be sent as 0.
            InvokeCommand(new SetCrossOverFrequencyCommand((Single)value, (Byte)AmplifierIndex, IPALParameters.FilterChannels.Filter1));
        }

        public override void SlopeInvokeCommand(double value)
        {
            InvokeCommand(new SetCrossOverSlopeCommand((Single)value, (Byte)AmplifierIndex, IPALParameters.FilterChannels.Filter1));
        }

        public override void AlignmentInvokeCommand(CrossoverFilterAlignment value)
        {
            InvokeCommand(new SetCrossOverAlignCommand(CrossOverTypeConverter(value), (Byte)AmplifierIndex, IPALParameters.FilterChannels.Filter1));
        }

        public override void EnableInvokeCommand(bool value)
        {
            // Enabling first resends alignment, slope and frequency from their editable states, in
            // that order, so the device holds the current settings before the enable command that
            // follows; disabling skips this and sends only the disable command.
            if (value)
            {
                Alignment.InvokeCommand(Alignment.EditableState);
                Slope.InvokeCommand(Slope.EditableState);
                Frequency.InvokeCommand(Frequency.EditableState);
            }
            InvokeCommand(new SetCrossOverEnabledCommand(value ? IPALParameters.EnableDisableType.Enable : IPALParameters.EnableDisableType.Disable, (Byte)AmplifierIndex, IPALParameters.FilterChannels.Filter1));
        }

        /// <summary>
        /// Device-to-common mapping; Chebycev becomes ChebyshevFirstKind, and any type without a
        /// case throws ArgumentOutOfRangeException.
        /// </summary>
        public static CrossoverFilterAlignment CrossOverTypeConverter(IPALParameters.CrossOverFilterType type)
        {
            switch (type)
            {
                case IPALParameters.CrossOverFilterType.LinkWitz: return CrossoverFilterAlignment.LinkwitzRiley;
                case IPALParameters.CrossOverFilterType.Bessel: return CrossoverFilterAlignment.Bessel;
                case IPALParameters.CrossOverFilterType.Butterworth: return CrossoverFilterAlignment.Butterworth;
                case IPALParameters.CrossOverFilterType.Chebycev: return CrossoverFilterAlignment.ChebyshevFirstKind;
                case IPALParameters.CrossOverFilterType.Gaussian: return CrossoverFilterAlignment.Gaussian;
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Inverse of the converter above, with the same five pairs, so a supported value
        /// round-trips unchanged; any other alignment throws ArgumentOutOfRangeException.
        /// </summary>
        public static IPALParameters.CrossOverFilterType CrossOverTypeConverter(CrossoverFilterAlignment type)
        {
            switch (type)
            {
                case CrossoverFilterAlignment.LinkwitzRiley: return IPALParameters.CrossOverFilterType.LinkWitz;
                case CrossoverFilterAlignment.Bessel: return IPALParameters.CrossOverFilterType.Bessel;
                case CrossoverFilterAlignment.Butterworth: return IPALParameters.CrossOverFilterType.Butterworth;
                case CrossoverFilterAlignment.ChebyshevFirstKind: return IPALParameters.CrossOverFilterType.Chebycev;
                case CrossoverFilterAlignment.Gaussian: return IPALParameters.CrossOverFilterType.Gaussian;
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
