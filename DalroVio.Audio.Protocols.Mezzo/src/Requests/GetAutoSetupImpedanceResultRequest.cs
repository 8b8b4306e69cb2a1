/*
 * Builds the read requests that fetch one way's auto-setup impedance result from the device memory
 * map. `GetMessages` is an iterator: it maps a channel of 0 to 3 onto the results area of ways 1
 * to 4. It yields one message reading the frequency count and frequency list, then two messages
 * that together read the impedance block in two halves. Each message takes its own tag from
 * `GetTag(context)` at the moment it is produced. For any other channel the sequence is empty.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.Mezzo.Requests
{
    /// <summary>
    /// Inherits from <see cref="BaseOutgoingMultiMessage"/>.
    /// </summary>
    public class GetAutoSetupImpedanceResultRequest : BaseOutgoingMultiMessage
    {
        /// <summary>
        /// Matches the three messages yielded for each valid channel; an out-of-range channel
        /// yields none, so the count does not hold then.
        /// </summary>
        public const int MESSAGES_COUNT = 3;

        /// <summary>
        /// Hands the lazily built message sequence to the multi-message base; channel chooses the
        /// way as described in GetMessages.
        /// </summary>
        public GetAutoSetupImpedanceResultRequest(ConversionContext context, int channel)
            : base(GetMessages(context, channel))
        {
        }

        /// <summary>
        /// Each case follows the same steps against a different way's results area. Because this is
        /// an iterator, nothing here runs and no tag is taken until the sequence is enumerated.
        /// </summary>
        protected static IEnumerable<BaseOutgoingMessage> GetMessages(ConversionContext context, int channel)
        {
            // These locals are shared by all cases; each case reassigns every one of them before
            // using it.
            MezzoArea.AutoSetupArea.AutoSetupResultsWay_Area.AutoSetupImpedanceResultArea area;
            uint start;
            uint size;
            switch (channel)
            {
                case 0:
                    area = MezzoMemoryMap
                        .Map
                        .AutoSetup
                        .AutoSetupResultsWay1
                        .AutoSetupImpedanceResult;

                    // First two messages with NumFreq and Frequencies:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceNumFreq),//NumFreq
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceFreq));//Freq
                                                                                        // Impedance area
                    start = area.AutoSetupImpedanceZ.StartAddress;
                    // The first half takes Size / 2, rounded down by integer division. For
                    // example, with Size 101 the first read covers units 0 to 49 from
                    // StartAddress.
                    size = area.AutoSetupImpedanceZ.Size / 2;

                    // Impedance first part:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    // Impedance second part:
                    start += size;
                    // The second read starts right after the first and takes the remainder, so the
                    // two reads cover the whole area with no gap or overlap. With Size 101 it
                    // reads 51 units from StartAddress + 50, so an odd size puts the extra unit
                    // here.
                    size = area.AutoSetupImpedanceZ.Size - size;

                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    break;

                // Same three messages as channel 0, read from the way 2 results area.
                case 1:
                    area = MezzoMemoryMap
                        .Map
                        .AutoSetup
                        .AutoSetupResultsWay2
                        .AutoSetupImpedanceResult;

                    // First two messages with NumFreq and Frequencies:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceNumFreq),//NumFreq
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceFreq)); //Freq
                                                                                         // Impedance area
                    start = area.AutoSetupImpedanceZ.StartAddress;
                    size = area.AutoSetupImpedanceZ.Size / 2;

                    // Impedance first part:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    // Impedance second part:
                    start += size;
                    size = area.AutoSetupImpedanceZ.Size - size;

                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    break;

                // Same three messages as channel 0, read from the way 3 results area.
                case 2:
                    area = MezzoMemoryMap
                        .Map
                        .AutoSetup.AutoSetupResultsWay3
                        .AutoSetupImpedanceResult;

                    // First two messages with NumFreq and Frequencies:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceNumFreq),//NumFreq
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceFreq));//Freq

                    // Impedance area
                    start = area.AutoSetupImpedanceZ.StartAddress;
                    size = area.AutoSetupImpedanceZ.Size / 2;

                    // Impedance first part:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    // Impedance second part:
                    start += size;
                    size = area.AutoSetupImpedanceZ.Size - size;

                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    break;

                // Same three messages as channel 0, read from the way 4 results area.
                case 3:

                    area = MezzoMemoryMap
                        .Map
                        .AutoSetup
                        .AutoSetupResultsWay4
                        .AutoSetupImpedanceResult;

                    // First two messages with NumFreq and Frequencies:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceNumFreq),//NumFreq
                        new RCPAdvReadParametersCollection(area.AutoSetupImpedanceFreq));//Freq

                    // Impedance area
                    start = area.AutoSetupImpedanceZ.StartAddress;
                    size = area.AutoSetupImpedanceZ.Size / 2;

                    // Impedance first part:
                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    // Impedance second part:
                    start += size;
                    size = area.AutoSetupImpedanceZ.Size - size;

                    yield return new BaseOutgoingMessage(GetTag(context),
                        new RCPAdvReadParametersCollection(start, size));

                    // No default case exists, so any channel outside 0 to 3 ends the iterator
                    // without yielding a message.
                    break;
            }
        }


    }
}
