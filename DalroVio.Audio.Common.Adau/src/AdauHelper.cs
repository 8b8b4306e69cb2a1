/*
 * Turns DSP command objects into bytes for the device, mostly as address/data pairs appended to a
 * caller-supplied MemoryStream. Each Get…DspParameters method picks one or more processing blocks
 * from the command's runtime subtype and converts the command's values with the DSP conversion
 * routines. Each address is written through WriteAddress, which adds the block and channel base
 * address from the definition table to an OffsetTable offset, and its data then follows through
 * WriteData. The definition table shared by all these methods is built from a device buffer by
 * ConvertToDefinitionTable. GetHighDspDelayDspParams returns a byte array instead of writing to a
 * stream, and the two Decode methods split '|'-separated strings.
 */
using DalroVio.Adau;

namespace DalroVio.Audio.Common.Adau
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using Adau;
    using Audio.Common.Adau.Commands.Base;
    using Audio.Common.Adau.Commands.DSP;
    using DalroVio.Extensions;

    /// <summary>
    /// Collection of methods that helps to convert basic DSP parameters into stream data
    /// </summary>
    static public class AdauHelper
    {
        #region Consts
        /// <summary>
        /// Split point for the extended input delay: GetHighDspDelayDspParams compares against this
        /// value rounded to 5 decimals, which is 0.17065.
        /// </summary>
        private const double HalfDelaySubsamplesMilliseconds = 0.17064583333333333;
        /// <summary>
        /// Sentinel for "channel 2 bypassed". It is compared exactly, so only -1 itself counts as
        /// bypass.
        /// </summary>
        private const double DelayChannelBypass = -1d;
        /// <summary>
        /// Filler written into the first two bytes of the high-DSP delay when channel 1 alone uses
        /// the extended range.
        /// </summary>
        private const ushort HighDspInputDelayDefault = 8191;
        /// <summary>
        /// Gain in dB used wherever a routing or mono-mix path is switched off.
        /// </summary>
        private const double GainCutoff = -200d;
        /// <summary>
        /// Gain in dB applied to all four routing multipliers in mono-mix mode.
        /// </summary>
        private const double GainMonoMix = -6d;
        #endregion

        #region Methods
        /// <summary>
        /// Builds all parameters for set delay
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetDelayDspParameters(BaseSetDspDelayParameters cmd
                                                , MemoryStream stream
                                                , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {           
            // Input/Output Delay Sample
            var dspBlock = cmd is SetOutputDelayDspParameters
                               ? DSPProcessingBlocks.OutDelayMasterSample
                               : DSPProcessingBlocks.InDelayMasterSample;

            // No filter index is passed, so the non-indexed OffsetTable overload is used. Only
            // DelayChannel1 is converted here; DelayChannel2 is used only by
            // GetHighDspDelayDspParams.
            WriteAddress(stream, dspBlock, cmd.ChannelIdentifier, defTable, SubParameters.DelaySamples);
            WriteData(stream, DSP.ConvertDelay(cmd.DelayChannel1));
        }
        /// <summary>
        /// Builds the 4-byte extended delay as two 2-byte halves, channel 1 at offset 0 and channel
        /// 2 at offset 2. It returns the bytes instead of writing them to a stream.
        /// </summary>
        static public byte[] GetHighDspDelayDspParams(BaseSetDspDelayParameters cmd)
        {
            // Each converted half must fit in two bytes. Otherwise it overlaps the other half, or
            // CopyTo throws because the array is too short at offset 2.
            var data = new byte[4];
            // 14 bit extended delay
            if (cmd.DelayChannel1 > Math.Round(HalfDelaySubsamplesMilliseconds, 5))
                {
                    // Above the split, channel 1's delay spills into channel 2's half, so any
                    // channel 2 value other than the bypass sentinel is rejected.
                    if (cmd.DelayChannel2 != DelayChannelBypass)
                    {
                        throw new Exception("Delay on input channel 2 cannot be set to a valid value if in 1I2O mode (delay of channel 1 > " + HalfDelaySubsamplesMilliseconds.ToString() + ")");
                    }
                    // BitConverter writes the filler in the machine's byte order.
                    BitConverter.GetBytes(HighDspInputDelayDefault).CopyTo(data, 0); // First part with default value
                    // Only the excess goes into the second half. For example, DelayChannel1 = 0.5
                    // writes ConvertHDelay(0.5 - 0.17065) = ConvertHDelay(0.32935) at offset 2.
                    DSP.ConvertHDelay(cmd.DelayChannel1 - Math.Round(HalfDelaySubsamplesMilliseconds, 5)).CopyTo(data, 2);
                }
                else
                {
                   // At or below the split, each channel gets its own half. For example, 0.1 goes
                   // at offset 0.
                   DSP.ConvertHDelay(cmd.DelayChannel1).CopyTo(data, 0);
                   // A bypassed channel 2 (-1) is written as a zero delay instead of a negative
                   // value.
                   DSP.ConvertHDelay((cmd.DelayChannel2 == DelayChannelBypass) ? 0 : cmd.DelayChannel2).CopyTo(data, 2);
                }
            return data;
        }

        /// <summary>
        /// Builds all parameters for set mute
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetMuteDspParameters(SetMuteDspParameters cmd
                                                , MemoryStream stream
                                                , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {           
            // Input/Output Mute
            WriteAddress(stream, DSPProcessingBlocks.Mute, cmd.ChannelIdentifier, defTable, SubParameters.Mute);
            // The mute flag sits in the last of four bytes, with the first three zero, before
            // WriteData applies its byte ordering.
            WriteData(stream, new byte[] { 0, 0, 0, (cmd.Value).ToByte() });           
        }

        /// <summary>
        /// Builds all parameters for set DSP input source.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetSourceRoutingDspParameters(SetInputSourceDspParameters cmd
                                                , MemoryStream stream
                                                , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // Four multipliers feed the routing mix, and each one is either passed at 0 dB or cut.
            // The switch sets all four gains on every branch, so all are assigned before use.
            double gain1, gain2, gain3, gain4;
            switch (cmd.SourceRouting)
            {
                // Stereo passes multipliers 1 and 4 and cuts 2 and 3.
                case ModuleInputSource.Stereo:
                    gain1 = 0;
                    gain2 = GainCutoff;
                    gain3 = GainCutoff;
                    gain4 = 0;
                    break;

                // First passes multipliers 1 and 2 and cuts 3 and 4.
                case ModuleInputSource.First:
                    gain1 = 0;
                    gain2 = 0;
                    gain3 = GainCutoff;
                    gain4 = GainCutoff;
                    break;

                // Second passes multipliers 3 and 4 and cuts 1 and 2.
                case ModuleInputSource.Second:
                    gain1 = GainCutoff;
                    gain2 = GainCutoff;
                    gain3 = 0;
                    gain4 = 0;
                    break;

                // MonoMix sums all four paths, each at -6 dB.
                case ModuleInputSource.MonoMix:
                    gain1 = GainMonoMix;
                    gain2 = GainMonoMix;
                    gain3 = GainMonoMix;
                    gain4 = GainMonoMix;
                    break;
                    
                // An unknown source fails the assertion only in debug builds. Release builds fall
                // back to the Stereo gains.
                default:
                    Debug.Assert(false, "Not managed input source");
                    gain1 = 0;
                    gain2 = GainCutoff;
                    gain3 = GainCutoff;
                    gain4 = 0;
                    break;
            }

            // AI10_SW_IN1
            byte[] gainBytes;
            // gainBytes is reused for all four conversions. Each result is written to the stream
            // before the next conversion overwrites the variable.
            DSP.ConvertGain(gain1, out gainBytes);
            // The routing blocks are addressed at channel 0, so the table must contain a channel-0
            // entry for each M3_MultMix block or the lookup throws.
            WriteAddress(stream, DSPProcessingBlocks.M3_MultMix1, 0, defTable, SubParameters.Routing);
            WriteData(stream, gainBytes);

            // AI10_SW_IN2
            DSP.ConvertGain(gain2, out gainBytes);
            // Second multiplier, at the same channel-0 entry.
            WriteAddress(stream, DSPProcessingBlocks.M3_MultMix2, 0, defTable, SubParameters.Routing);
            WriteData(stream, gainBytes);

            // AI10_SW_IN3
            DSP.ConvertGain(gain3, out gainBytes);
            // Third multiplier.
            WriteAddress(stream, DSPProcessingBlocks.M3_MultMix3, 0, defTable, SubParameters.Routing);
            WriteData(stream, gainBytes);

            // AI10_SW_IN4
            DSP.ConvertGain(gain4, out gainBytes);
            // Fourth multiplier; gain4 is the last value in the order set by the switch above.
            WriteAddress(stream, DSPProcessingBlocks.M3_MultMix4, 0, defTable, SubParameters.Routing);
            WriteData(stream, gainBytes);
        }

        /// <summary>
        /// Builds all parameters for get DSP parameters.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetReadbackDspParameters(BaseGetDspGpioParameters cmd
                                                    , MemoryStream stream
                                                    , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // Default block, kept for any Gpio value not matched below.
            var blockId = DSPProcessingBlocks.M31_Readback;
            // No case writes an address. The method appends only the stored value of the chosen
            // table entry.
            switch (cmd.Gpio)
            {
                // ClipAdc selects the same block whatever the operation.
                case ReadbackGpio.ClipAdc:
                    blockId = DSPProcessingBlocks.M32_MultMatrix1;
                    break;

                case ReadbackGpio.PtDetectVOut:
                    // A Measure operation reads the matrix block, and any other operation reads
                    // the power-limit block.
                    blockId = (cmd.Operation == GpioType.Measure) 
                                ? DSPProcessingBlocks.M34_MultMatrix4 
                                : DSPProcessingBlocks.M36_PowerLimit2;
                    break;

                case ReadbackGpio.PtDetectIOut:
                    // Same Measure rule as above, for the output current.
                    blockId = (cmd.Operation == GpioType.Measure) 
                                ? DSPProcessingBlocks.M35_MultMatrix5 
                                : DSPProcessingBlocks.M40_PowerLimit6;
                    break;

                case ReadbackGpio.PtDetectVIn:
                    // Same Measure rule as above, for the input voltage.
                    blockId = (cmd.Operation == GpioType.Measure) 
                                ? DSPProcessingBlocks.M37_MultMatrix6 
                                : DSPProcessingBlocks.M41_PowerLimit7;
                    break;
            }

            // Throws if either the block or the channel is missing from the table.
            var assoc = defTable[blockId][cmd.ChannelIdentifier];
            var value = assoc.Parameters;
            // The number of bytes appended follows the type of Parameters through
            // BitConverter.GetBytes, and no address precedes them.
            WriteData(stream, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Builds all parameters for set mono mix
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetMonoMixDspParameters(SetMonoMixDspParameters cmd
                                                    , MemoryStream stream
                                                    , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            byte[] normalValue;
            byte[] muteValue;
            double normalGain;
            double muteGain;
            // The two gains are always opposite: one path at 0 dB and the other cut.
            if (cmd.Enable)
            {
                // Enabling mono mix cuts the normal path and opens the other path.
                normalGain = GainCutoff;
                muteGain = 0;
            }
            else
            {
                // Disabled is the reverse: the normal path at 0 dB and the other path cut.
                normalGain = 0;
                muteGain = GainCutoff;
            }
            DSP.ConvertGain(normalGain, out normalValue);
            DSP.ConvertGain(muteGain, out muteValue);

            // The same pair of values goes to both mono-mix blocks at channel 0, giving four
            // address/data pairs in the order M1 up, M1 down, M2 up, M2 down.
            WriteAddress(stream, DSPProcessingBlocks.M1_MonoMix1, 0, defTable, SubParameters.EnableUp);
            WriteData(stream, normalValue);

            WriteAddress(stream, DSPProcessingBlocks.M1_MonoMix1, 0, defTable, SubParameters.EnableDown);
            WriteData(stream, muteValue);

            WriteAddress(stream, DSPProcessingBlocks.M2_MonoMix2, 0, defTable, SubParameters.EnableUp);
            WriteData(stream, normalValue);

            WriteAddress(stream, DSPProcessingBlocks.M2_MonoMix2, 0, defTable, SubParameters.EnableDown);
            WriteData(stream, muteValue);
        }

        /// <summary>
        /// Builds all parameters for set gain
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetGainDspParameters(BaseSetDspGainParameters cmd
                                                , MemoryStream stream
                                                , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            byte[] gain;
            double dBgain;
            bool mute;
            bool invertPhase;

            DSPProcessingBlocks dspBlock;
            // Any command that is not an output gain is hard-cast to the input type below. A third
            // subtype would throw InvalidCastException there.
            var outputCmd = cmd as SetOutputGainDspParameters;
            if (outputCmd != null)
            {
                dspBlock = DSPProcessingBlocks.OutAttenuation;
                dBgain = outputCmd.Gain;
                mute = outputCmd.Mute;
                invertPhase = outputCmd.PhaseReverse;
            }
            else
            {
                dspBlock = DSPProcessingBlocks.InAttenuation;
                var inputCmd = (SetInputGainDspParameters)cmd;
                dBgain = inputCmd.Gain;
                mute = inputCmd.Mute;
                invertPhase = inputCmd.PhaseReverse;
            }
            
            // Mute and phase inversion are folded into the single gain word, so no separate mute
            // write happens here.
            DSP.ConvertGain(dBgain, out gain, mute, invertPhase);
            WriteAddress(stream, dspBlock, cmd.ChannelIdentifier, defTable, SubParameters.Gain);
            WriteData(stream, gain);
        }

        /// <summary>
        /// Builds all parameters for set damping
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetDampingDspParameters(SetDampingDspParameters cmd
                                                    , MemoryStream stream
                                                    , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // When enabled, the factor is sent negated, so 3 becomes -3. When disabled, 0 is sent
            // whatever DampingFactor holds.
            var dampingFactor = DSP.GetDampingFactor(cmd.Enabled ? -cmd.DampingFactor : 0d);
            WriteAddress(stream, DSPProcessingBlocks.M4_Damping, cmd.ChannelIdentifier, defTable, SubParameters.DampingFactor);
            WriteData(stream, dampingFactor);
        }

        /// <summary>
        /// Builds all parameters for set pt detect threshold
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetPtDetectThDspParameters(BaseSetPtDetectThParameters cmd
                                                    , MemoryStream stream
                                                    , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // Default block, used for any threshold command that is neither Vin nor Iout.
            var blockId = DSPProcessingBlocks.M38_PowerLimit1;

            var vInCmd = cmd as SetPtDetectVinThDspParameters;
            if (vInCmd != null)
                blockId = DSPProcessingBlocks.M42_PowerLimit8;

            else
            {
                var iOutCmd = cmd as SetPtDetectIoutThDspParameters;
                if (iOutCmd != null)
                    blockId = DSPProcessingBlocks.M39_PowerLimit5;
            }

            // The RMS-to-threshold conversion depends on the block, so it must run after the block
            // is chosen.
            var threshold = DSP.GetThresholdFromRMS(cmd.Threshold, blockId);
            // High selects the High sub-parameter, and every other type selects Low.
            WriteAddress(stream, blockId, cmd.ChannelIdentifier, defTable, (cmd.Type == ThresholdType.High) ? SubParameters.High : SubParameters.Low);
            // The threshold is written with the same ordering flag (false) as addresses, unlike
            // WriteData, which passes true.
            stream.WriteEndianess(BitConverter.GetBytes(threshold), false);
        }

        /// <summary>
        /// Builds all parameters for set DSP tone generator
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="stream"></param>
        /// <param name="defTable"></param>
        static public void GetPtDetectToneGeneratorDspParameters(BaseSetPtDetectTgParameters cmd
                                                , MemoryStream stream
                                                , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // Only the first matching subtype writes one address/data pair and returns. A command
            // of any other subtype writes nothing.
            var gainCmd = cmd as SetPtDetectTgGainDspParameters;
            if (gainCmd != null)
            {
                // Tone generator parameters live at the channel-0 entry of
                // DitherAndSignalGenerator.
                WriteAddress(stream, DSPProcessingBlocks.DitherAndSignalGenerator, 0, defTable, SubParameters.Gain);
                WriteData(stream, DSP.GetTgGainFromRMSAmplitude(gainCmd.Gain));
                return;
            }

            var freqCmd = cmd as SetPtDetectTgFreqDspParameters;
            if (freqCmd != null)
            {
                WriteAddress(stream, DSPProcessingBlocks.DitherAndSignalGenerator, 0, defTable, SubParameters.Frequency);
                WriteData(stream, DSP.GetTgFrequency(freqCmd.Frequency));
                return;
            }

            var enableCmd = cmd as SetPtDetectTgEnableDspParameters;
            if (enableCmd != null)
            {
                WriteAddress(stream, DSPProcessingBlocks.DitherAndSignalGenerator, 0, defTable, SubParameters.Enable);
                WriteData(stream, DSP.GetTgEnable(enableCmd.Enable));
                return;
            }

        }

        /// <summary>
        /// Gets the X-Over Filter DSP parameters.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="defTable">The definition table.</param>
        /// <returns>The value indicating the result of operation.</returns>
        public static bool GetXoverFilterDspParameters(SetXOverDspParameters cmd
            , MemoryStream stream
            , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            int numOfFilters;
            byte[][] b0, b1, b2, a1, a2;
            // The conversion decides how many biquad sections the crossover needs and returns one
            // coefficient set per section.
            DSP.ConverterCrossoverFilter(cmd.Enable, cmd.Kind, cmd.Alignment, cmd.Frequency, cmd.Slope, out numOfFilters, out b0, out b1, out b2, out a1, out a2);

            // The UI supplies one filter index per section, so the two counts must match exactly.
            if (numOfFilters != cmd.Indexes.Length)
                throw new ArgumentException("Filters number differ from DLL and UI", "cmd");

            for (var i = 0; i < numOfFilters; i++)
            {
                // A negative index means that section has no slot, so it is skipped and nothing is
                // written for it.
                if (cmd.Indexes[i] < 0)
                    continue;

                // Passing the index makes WriteAddress use the indexed offset, so each section
                // goes to its own slot in XOC_BWF.
                WriteFilterBlocks(stream, DSPProcessingBlocks.XOC_BWF, cmd.ChannelIdentifier, defTable, cmd.Indexes[i], b0[i], b1[i], b2[i], a1[i], a2[i]);
            }

            // Every path that returns gives true; a count mismatch throws instead.
            return true;
        }

        /// <summary>
        /// Gets the limiter DSP parameters.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="defTable">The definition table.</param>
        public static void GetLimiterDspParameters(BaseSetDspLimiterParameters cmd
                                                    , MemoryStream stream
                                                    , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            // Peak-limiter blocks are the defaults. The FD and RMS branches below replace all
            // three.
            var preGainBlock = DSPProcessingBlocks.PowerLimit1_PreGain;
            var postGainBlock = DSPProcessingBlocks.PowerLimit3_PostGain;
            var attackBlock = DSPProcessingBlocks.PowerLimit2_AttackRD; // default

            byte[] preGain;
            byte[] postGain;
            byte[] attackRate;
            byte[] holdSamples;
            byte[] releaseRate;

            var peakCmd = cmd as SetPeakLimiterDspParameters;
            if (peakCmd != null)
            {
                // The peak limiter has no attack rate, and the null here is what skips the attack
                // write further down.
                attackRate = null;
                DSP.ConvertPeakLimiter(
                                 cmd.AdauDspType
                                 , cmd.PowerModule
                                 , cmd.IsEnabled
                                 , cmd.Threshold
                                 , cmd.HoldTime
                                 , cmd.ReleaseTime
                                 , out preGain
                                 , out postGain
                                 , out holdSamples
                                 , out releaseRate
                                 );
            }
            else
            {
                double attackTime;
                // Any command that is neither peak nor FD is hard-cast to the RMS type, so another
                // subtype would throw.
                var fdCmd = cmd as SetFdLimiterDspParameters;
                if (fdCmd != null)
                {
                    attackTime = fdCmd.AttackTime;
                    preGainBlock = DSPProcessingBlocks.PowerLimit4_PreGain;
                    postGainBlock = DSPProcessingBlocks.PowerLimit5_PostGain;
                    attackBlock = DSPProcessingBlocks.PowerLimit5_AttackRD;
                }
                else
                {
                    var rmsCmd = (SetRmsLimiterDspParameters)cmd;
                    attackTime = rmsCmd.AttackTime;
                    preGainBlock = DSPProcessingBlocks.PowerLimit6_PreGain;
                    postGainBlock = DSPProcessingBlocks.PowerLimit7_PostGain;
                    attackBlock = DSPProcessingBlocks.PowerLimit7_AttackRD;
                }
                
                DSP.ConvertRMSLimiter(
                                 cmd.AdauDspType
                                 , cmd.PowerModule
                                 , cmd.IsEnabled
                                 , cmd.Threshold
                                 , attackTime
                                 , cmd.HoldTime
                                 , cmd.ReleaseTime
                                 , out preGain
                                 , out postGain
                                 , out attackRate
                                 , out holdSamples
                                 , out releaseRate
                                 );
            }
            
            // Write order is pre-gain, post-gain, attack rate (RMS and FD only), hold and release,
            // each as one address/data pair.
            WriteAddress(stream, preGainBlock, cmd.ChannelIdentifier, defTable, SubParameters.PreGain);
            WriteData(stream, preGain);
            WriteAddress(stream, postGainBlock, cmd.ChannelIdentifier, defTable, SubParameters.PostGain);
            WriteData(stream, postGain);

            // Only the peak branch leaves attackRate null.
            if(attackRate != null)
            {
                WriteAddress(stream, attackBlock, cmd.ChannelIdentifier, defTable, SubParameters.AttackRate);
                WriteData(stream, attackRate);
            }

            // Hold and release also live in the attack block, under different sub-parameters.
            WriteAddress(stream, attackBlock, cmd.ChannelIdentifier, defTable, SubParameters.HoldSamples);
            WriteData(stream, holdSamples);

            WriteAddress(stream, attackBlock, cmd.ChannelIdentifier, defTable, SubParameters.ReleaseRate);
            WriteData(stream, releaseRate);
        }

        /// <summary>
        /// Gets the parametric filter DSP parameters.
        /// </summary>
        /// <param name="cmd">The CMD.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="defTable">The definition table.</param>
        public static void GetParametricFilterDspParameters(BaseSetDspFilterParameters cmd
            , MemoryStream stream
            , IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable)
        {
            byte[] b0, b1, b2, a1, a2;

            // XOC_BWF is the fallback when the command matches none of the listed subtypes.
            var dspBlock = DSPProcessingBlocks.XOC_BWF;

            if (cmd is SetFdLimiterFilterDspParameters) dspBlock = DSPProcessingBlocks.PowerLimit4_Level;
            else if (cmd is SetInputEqFilterDspParameters)
                dspBlock = DSPProcessingBlocks.M30_FadRefPEQ;
            else if (cmd is SetPtDetectIoutFilterDspParameters)
                dspBlock = DSPProcessingBlocks.PTD2_LvlDetect;
            else if (cmd is SetPtDetectVoutFilterDspParameters)
                dspBlock = DSPProcessingBlocks.PTD3_LvlDetect;
            else if (cmd is SetPtDetectVinFilterDspParameters)
                dspBlock = DSPProcessingBlocks.PTD4_LvlDetect;
            

            // The FD-limiter filter is written twice: first with the gain negated into the level
            // block, then with the original gain into InputFilterEqu. For example, Gain = 4 gives
            // -4 in PowerLimit4_Level and +4 in InputFilterEqu.
            if (dspBlock == DSPProcessingBlocks.PowerLimit4_Level)
            {
                DSP.ConverterParametricFilter(
                                                                                                cmd.IsEnabled
                                                                                                , cmd.Type
                                                                                                , cmd.Frequency
                                                                                                , -cmd.Gain
                                                                                                , cmd.Q
                                                                                                , cmd.Slope
                                                                                                , out b0
                                                                                                , out b1
                                                                                                , out b2
                                                                                                , out a1
                                                                                                , out a2
                                                                                                );
                
                WriteFilterBlocks(stream, dspBlock, cmd.ChannelIdentifier, defTable, cmd.Index, b0, b1, b2, a1, a2);
                // Switching the block here makes the shared write below target InputFilterEqu for
                // FD commands.
                dspBlock = DSPProcessingBlocks.InputFilterEqu;
            }

            

            DSP.ConverterParametricFilter(
                                                                                                cmd.IsEnabled
                                                                                                , cmd.Type
                                                                                                , cmd.Frequency
                                                                                                , cmd.Gain
                                                                                                , cmd.Q
                                                                                                , cmd.Slope
                                                                                                , out b0
                                                                                                , out b1
                                                                                                , out b2
                                                                                                , out a1
                                                                                                , out a2
                                                                                                );
            // For non-FD commands this is the only write. For FD commands it is the second one.
            WriteFilterBlocks(stream, dspBlock, cmd.ChannelIdentifier, defTable, cmd.Index, b0, b1, b2, a1, a2);
        }

        /// <summary>
        /// Writes the filter blocks.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="dspBlock">The DSP block.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="defTable">The definition table.</param>
        /// <param name="filterIndex">Index of the filter.</param>
        /// <param name="b0">The b0.</param>
        /// <param name="b1">The b1.</param>
        /// <param name="b2">The b2.</param>
        /// <param name="a1">The a1.</param>
        /// <param name="a2">The a2.</param>
        private static void WriteFilterBlocks(MemoryStream stream
            , DSPProcessingBlocks dspBlock
            , ChannelIdentifier channel
            , IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>> defTable
            , int filterIndex
            , byte[] b0
            , byte[] b1
            , byte[] b2
            , byte[] a1
            , byte[] a2)
        {
            // A block missing from the table is skipped silently. A present block with a missing
            // channel still throws inside WriteAddress.
            if (!defTable.ContainsKey(dspBlock))
                return;

            // The five coefficients are written as separate address/data pairs in the order B0,
            // B1, B2, A1, A2, all at the same filter index.
            WriteAddress(stream, dspBlock, channel, defTable, SubParameters.B0, filterIndex);
            WriteData(stream, b0);

            WriteAddress(stream, dspBlock, channel, defTable, SubParameters.B1, filterIndex);
            WriteData(stream, b1);

            WriteAddress(stream, dspBlock, channel, defTable, SubParameters.B2, filterIndex);
            WriteData(stream, b2);

            WriteAddress(stream, dspBlock, channel, defTable, SubParameters.A1, filterIndex);
            WriteData(stream, a1);

            WriteAddress(stream, dspBlock, channel, defTable, SubParameters.A2, filterIndex);
            WriteData(stream, a2);
        }

        /// <summary>
        /// Writes the data.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="data">The data.</param>
        private static void WriteData(MemoryStream stream, byte[] data)
        {
            // Data uses ordering flag true, and addresses use false.
            stream.WriteEndianess(data, true);
        }

        /// <summary>
        /// Writes the address.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="blockId">The block id.</param>
        /// <param name="channelId">The channel id.</param>
        /// <param name="defTable">The definition table.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="filterIndex">Index of the filter.</param>
        private static void WriteAddress(MemoryStream stream, DSPProcessingBlocks blockId, ChannelIdentifier channelId, IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable, SubParameters parameter, int filterIndex = -1)
        {
            // The default filterIndex of -1 selects the non-indexed offset. Any index of 0 or more
            // uses the per-filter overload.
            var subOffset = (filterIndex < 0) 
                            ? OffsetTable.GetOffset(blockId, parameter) 
                            : OffsetTable.GetOffset(blockId, filterIndex, parameter);

            // The table base plus the offset is written as a 16-bit value, so only addresses
            // within 16 bits are represented.
            stream.WriteEndianess(BitConverter.GetBytes((ushort)(defTable[blockId][channelId].Address + subOffset)), false);
        }
        
        /// <summary>
        /// Decodes the product string.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The array of strings containing the decoded product string.</returns>
        public static string[] DecodeProductString(string str)
        {
            // Null or empty input returns null.
            if (!string.IsNullOrEmpty(str))
            {
                var splits = str.Split('|');
                // Only exactly four fields count as valid. For example, "a|b|c|d" is returned as
                // four items, while "a|b|c" gives null.
                if (splits.Length == 4) 
                    return splits;
            }

            return null;
        }

        /// <summary>
        /// Decodes the firmware string.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The value containing the firmware.</returns>
        public static string DecodeFirmwareString(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                var splits = str.Split('|');
                // Split on a non-empty string yields at least one item, so this returns the text
                // before the first '|' (for example, "abc" from "abc|def"), or the whole string if
                // there is no '|'.
                if (splits.Length != 0)
                    return splits[0];
            }

            return null;
        }
#endregion
        #region Definition table
        /// <summary>
        /// Converts table received from device in the DefinitionTable format
        /// </summary>
        /// <param name="buffer">given table buffer</param>
        /// <returns>The definition table</returns>
        static public IDictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> ConvertToDefinitionTable(byte[] buffer)
        {                                        
            // Stays null when the buffer is null or its first byte is not
            // Builder.DefinitionTableVersion, so callers must handle a null table.
            Dictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>> defTable = null;
            
            if (buffer != null && buffer[0] == Builder.DefinitionTableVersion)
            {
                defTable = new Dictionary<DSPProcessingBlocks, IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter>>();

                // Entries start after the version byte and are read in fixed steps of
                // Builder.DefinitionTableEntrySize.
                var i = 1;
                while (i < buffer.Length)
                {                    
                    var dspBlock = (DSPProcessingBlocks)buffer[i];
                    // An undefined block id skips the entry, but the index still advances below,
                    // so later entries stay aligned.
                    if (Enum.IsDefined(typeof(DSPProcessingBlocks), dspBlock))
                    {
                        // Channel, start and end sit at fixed offsets inside the entry. Start and
                        // end are read by BitConverter in the machine's byte order.
                        var channel = (ChannelIdentifier)buffer[i + Builder.DefinitionTableEntryChannelIdByte];
                        var start = BitConverter.ToUInt16(buffer, i + Builder.DefinitionTableEntryStartByte);
                        var end = BitConverter.ToUInt16(buffer, i + Builder.DefinitionTableEntryEndByte);

                        IDictionary<Audio.ChannelIdentifier, DefinitionTableParameter> dict;
                        // The per-block channel dictionary is created on first sight of a block
                        // and reused for later entries of the same block.
                        if (!defTable.TryGetValue(dspBlock, out dict))
                        {
                            defTable[dspBlock] = dict = new Dictionary<Audio.ChannelIdentifier, DefinitionTableParameter>();
                        }

                        // A repeated block/channel pair overwrites the earlier entry, so the last
                        // one in the buffer wins.
                        dict[channel] = new DefinitionTableParameter(start, end);
                    }
                    // The index advances for every entry, whether it was kept or skipped.
                    i += Builder.DefinitionTableEntrySize;
                }                
            }
                        
            return defTable;
        }
        #endregion
    }
}
