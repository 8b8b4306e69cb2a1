/*
 * Encodes two bulk settings writes, one for a channel and one for an equalizer, as 'j' frames for
 * a DSP destination id. Each OnDSPEncode writes the frame bytes: the 'j' command byte, a
 * two-character mode, a two-byte marker, the text "01", then the parameter values in a fixed
 * order. AppendDSPMessageDetails reruns that encoder into a memory stream and renders its argument
 * bytes as xHH pairs for a readable description. GetDspMessageReferenceDetail gives a short
 * command-and-mode key, and both classes report a 1000 ms Timeout.
 */
using IPALCommon.ProtocolData;
using DalroVio.Extensions;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace IPALProtocol.Messages
{
    namespace Outgoing
    {
        /// <summary>
        /// Writes a whole set of channel parameters in one 'j' frame in set mode "00".
        /// </summary>
        internal class DSPSetAllParametersChannel : DSPOutgoingMessage
        {
            /// <summary>
            /// Stored as given and read again on every encode, so the frame and the text dump both
            /// show the object's values at that moment. A null value is not checked here and fails
            /// on the first encode.
            /// </summary>
            public ChannelParameters Parameters { get; }
            public override TimeSpan Timeout => TimeSpan.FromMilliseconds(1000);

            public DSPSetAllParametersChannel(byte destinationId, ChannelParameters parameters)
                : base(destinationId, 6)
            {
                Parameters = parameters;
            }

            /// <summary>
            /// Gets the argument bytes by running OnDSPEncode on a private MemoryStream, so any
            /// change to the encoder also shows up in this text.
            /// </summary>
            protected override void AppendDSPMessageDetails(StringBuilder sb)
            {
                sb.Append('|');
                sb.Append('j');
                sb.Append('|');
                sb.Append("00");        // set mode

                sb.Append('|');
                using (var ms = new MemoryStream())
                {
                    OnDSPEncode(ms);
                    // The marker and the "01" text are not skipped, so every dump begins with them
                    // before the channel values.
                    var rawargs = ms.ToArray();

                    // Skips 'j' and the two mode characters so the log shows only the argument
                    // bytes, each as xHH.
                    foreach (var b in rawargs.Skip(3))
                    {
                        // For example, a byte of 5 becomes "x05", with no separator between bytes.
                        sb.Append('x');
                        sb.Append(b.ToString("X2"));
                    }
                }
            }

            /// <summary>
            /// Yields "|6A|00": the 'j' command as its ASCII code in hex, then the mode as the
            /// single byte 0, not as the two characters written in the frame.
            /// </summary>
            protected override string GetDspMessageReferenceDetail()
            {
                return "|" + ((byte)'j').ToString("X2") + "|" + ((byte)0).ToString("X2");
            }

            protected override void OnDSPEncode(Stream stream)
            {
                // The Skip(3) in AppendDSPMessageDetails relies on 'j' plus a two-character mode
                // filling the first three bytes, so a longer mode would shift what the dump shows
                // as arguments.
                stream.WriteByte((byte)'j');
                stream.Write("00");                       // set mode
                // The fixed 0xCAFE marker and the "01" text come before the channel fields.
                stream.Write((ushort)0xCAFE);
                stream.Write("01");

                // The device reads these values in a fixed order, so the order of these writes
                // must not change.
                stream.Write((byte)Parameters.PhaseReversed);
                // Fields without a cast use the Write overload that matches their declared type,
                // so changing a field's type in ChannelParameters changes the frame layout.
                stream.Write(Parameters.Delay);
                stream.Write(Parameters.EnergySaveParams.Threshold);
                stream.Write(Parameters.EnergySaveParams.SleepingTime);
                stream.Write(Parameters.InternalGain);
                stream.Write(Parameters.OverCurrentProtection);
                // Like PhaseReversed, SafeMode is fixed at one byte by the cast. A value that
                // doesn't fit keeps only its low eight bits unless arithmetic is checked.
                stream.Write((byte)Parameters.SafeMode);
                stream.Write(Parameters.SafeModeThreshold);
                stream.Write(Parameters.Rp);
                stream.Write(Parameters.PressureModParams.ImpedanceCtrlLow);
                stream.Write(Parameters.PressureModParams.ImpedanceCtrlAddedRe);
                stream.Write(Parameters.PressureModParams.PressureCtrlLow);
                stream.Write(Parameters.PressureModParams.PressureCtrlGain);
                stream.Write(Parameters.VirtualSpkModParams.SoundSpeed);
                stream.Write(Parameters.VirtualSpkModParams.RoMedium);
                stream.Write(Parameters.VirtualSpkModParams.SPL);
                stream.Write(Parameters.VirtualSpkModParams.Re);
                stream.Write(Parameters.VirtualSpkModParams.Sd);
                stream.Write(Parameters.VirtualSpkModParams.RefEff);
                stream.Write(Parameters.VirtualSpkModParams.EmCMS);
                stream.Write(Parameters.VirtualSpkModParams.EmMMS);
                stream.Write(Parameters.VirtualSpkModParams.EmRMS);
                stream.Write(Parameters.VirtualSpkModParams.EmBL);
                stream.Write(Parameters.VirtualSpkModParams.ElCMES);
                stream.Write(Parameters.VirtualSpkModParams.ElLCES);
                stream.Write(Parameters.VirtualSpkModParams.ElRe);
                // The physical speaker values repeat the virtual speaker's thirteen fields in the
                // same order.
                stream.Write(Parameters.PhysicalSpkModParams.SoundSpeed);
                stream.Write(Parameters.PhysicalSpkModParams.RoMedium);
                stream.Write(Parameters.PhysicalSpkModParams.SPL);
                stream.Write(Parameters.PhysicalSpkModParams.Re);
                stream.Write(Parameters.PhysicalSpkModParams.Sd);
                stream.Write(Parameters.PhysicalSpkModParams.RefEff);
                stream.Write(Parameters.PhysicalSpkModParams.EmCMS);
                stream.Write(Parameters.PhysicalSpkModParams.EmMMS);
                stream.Write(Parameters.PhysicalSpkModParams.EmRMS);
                stream.Write(Parameters.PhysicalSpkModParams.EmBL);
                stream.Write(Parameters.PhysicalSpkModParams.ElCMES);
                stream.Write(Parameters.PhysicalSpkModParams.ElLCES);
                stream.Write(Parameters.PhysicalSpkModParams.ElRe);
                stream.Write(Parameters.GateParams.HoldTime);
                stream.Write(Parameters.GateParams.Threshold);
                stream.Write(Parameters.GateParams.Attenuation);

                // Typed as byte so each Write call resolves to the byte overload. A bare 0 literal
                // is an int and could select a wider overload.
                var zero = (byte)0;
                // Twenty-six zero bytes are added after the gate values at the end of the block.
                for (var i = 0; i < 26; ++i)
                {
                    stream.Write(zero);
                }
            }
        }

        /// <summary>
        /// Writes a whole set of equalizer parameters in one 'j' frame in mode "04".
        /// </summary>
        internal class DSPSetAllParametersEqualizer : DSPOutgoingMessage
        {
            public EqualizerParameters Parameters { get; }
            public override TimeSpan Timeout => TimeSpan.FromMilliseconds(1000);

            public DSPSetAllParametersEqualizer(byte destinationId, EqualizerParameters parameters)
                : base(destinationId, 6)
            {
                Parameters = parameters;
            }

            protected override void AppendDSPMessageDetails(StringBuilder sb)
            {
                sb.Append('|');
                sb.Append('j');
                sb.Append('|');
                sb.Append("04");

                sb.Append('|');
                using (var ms = new MemoryStream())
                {
                    OnDSPEncode(ms);
                    var rawargs = ms.ToArray();

                    // As in the channel message, only 'j' and the mode are dropped, so the dump
                    // starts with the 0xEFFE marker and "01".
                    foreach (var b in rawargs.Skip(3))
                    {
                        sb.Append('x');
                        sb.Append(b.ToString("X2"));
                    }
                }
            }

            protected override string GetDspMessageReferenceDetail()
            {
                // Yields "|6A|04".
                return "|" + ((byte)'j').ToString("X2") + "|" + ((byte)4).ToString("X2");
            }

            protected override void OnDSPEncode(Stream stream)
            {
                stream.WriteByte((byte)'j');
                stream.Write("04");
                // This block has its own marker, 0xEFFE, which sets it apart from the channel
                // block.
                stream.Write((ushort)0xEFFE);
                stream.Write("01");

                int i = 0;
                // The number of entries comes from the array lengths and is not written anywhere,
                // so the receiver has to know the counts beforehand.
                for (; i < Parameters.CrossOverFilters.Length; ++i)
                {
                    // For each crossover entry, Enabled takes one byte and Align two, followed by
                    // Slope and Frequency at their declared widths. An empty array writes nothing,
                    // and a null array throws on Length.
                    stream.Write((byte)Parameters.CrossOverFilters[i].Enabled);
                    stream.Write((ushort)Parameters.CrossOverFilters[i].Align);
                    stream.Write(Parameters.CrossOverFilters[i].Slope);
                    stream.Write(Parameters.CrossOverFilters[i].Frequency);
                }

                // i is declared outside both loops, so it must be reset here. Without the reset,
                // two crossovers and five parametric filters would write only the last three
                // parametric entries.
                i = 0;
                for (; i < Parameters.ParametricFilters.Length; ++i)
                {
                    stream.Write((byte)Parameters.ParametricFilters[i].Enabled);
                    // Align and Type are cast to ushort, so each takes two bytes in the frame.
                    stream.Write((ushort)Parameters.ParametricFilters[i].Type);
                    // These five values are written in the same order whatever Type holds, because
                    // the encoder does not branch on Type.
                    stream.Write(Parameters.ParametricFilters[i].FrequencyOrA1);
                    stream.Write(Parameters.ParametricFilters[i].QOrA2);
                    stream.Write(Parameters.ParametricFilters[i].GainOrB0);
                    stream.Write(Parameters.ParametricFilters[i].SlopeOrB1);
                    stream.Write(Parameters.ParametricFilters[i].SpareOrB2);
                }
            }
        }
    }
}
