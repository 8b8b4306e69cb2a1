/*
 * Looks up where a sub-parameter sits inside a DSP processing block, using a table that the static
 * constructor builds once. Most blocks are simple, and the table gives their offset directly.
 * Seven biquad blocks hold runs of five-coefficient filters, so their offsets come from the
 * indexed overload, which adds five slots for each filter index. Each overload rejects the other
 * kind of block by throwing InvalidOperationException. A block or sub-parameter missing from the
 * table makes the dictionary lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using DalroVio.Adau;

namespace DalroVio.Audio.Common.Adau
{
    public static class OffsetTable
    {
        /// <summary>
        /// The outer key is the block, the inner key is the sub-parameter and the value is the
        /// offset. Being readonly still lets the static constructor assign it, and nothing writes
        /// to the table after that.
        /// </summary>
        private static readonly Dictionary<DSPProcessingBlocks, Dictionary<SubParameters, UInt16>> m_Table = null;

        /// <summary>
        /// Runs once, before the first GetOffset call. The entries are assigned through the
        /// indexer, so a repeated block key would silently replace the earlier entry instead of
        /// throwing as Add would.
        /// </summary>
        static OffsetTable()
        {
            m_Table = new Dictionary<DSPProcessingBlocks, Dictionary<SubParameters, UInt16>>();

            m_Table[DSPProcessingBlocks.COMPRESSOR_STEREO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PreGain, 0 }
            };
            m_Table[DSPProcessingBlocks.COMPRESSOR_STEREO_x3] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PostGain, 0 }
            };
            // The stereo and mono compressor x4/x7 entries share the offsets 34, 35 and 36, while
            // the expander x4 entry below uses 33 and 34 for HoldSamples and ReleaseRate.
            m_Table[DSPProcessingBlocks.COMPRESSOR_STEREO_x4] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.AttackRate, 34 },{ SubParameters.HoldSamples, 35 },{ SubParameters.ReleaseRate, 36 }
            };

            m_Table[DSPProcessingBlocks.COMPRESSOR_MONO_x5] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PreGain, 0 }
            };
            m_Table[DSPProcessingBlocks.COMPRESSOR_MONO_x6] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PostGain, 0 }
            };
            m_Table[DSPProcessingBlocks.COMPRESSOR_MONO_x7] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.AttackRate, 34 },{ SubParameters.HoldSamples, 35 },{ SubParameters.ReleaseRate, 36 }
            };

            // Every five-coefficient biquad entry places B0, B1, B2, A1 and A2 at offsets 0 to 4,
            // which matches the stride of five that the indexed GetOffset uses.
            m_Table[DSPProcessingBlocks.BIQUAD_STEREO_x4] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };
            m_Table[DSPProcessingBlocks.BIQUAD_STEREO_x5] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            m_Table[DSPProcessingBlocks.EXPANDER_STEREO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PreGain, 0 }
            };
            m_Table[DSPProcessingBlocks.EXPANDER_STEREO_x3] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.PostGain, 0 }
            };
            m_Table[DSPProcessingBlocks.EXPANDER_STEREO_x4] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.HoldSamples, 33 },{ SubParameters.ReleaseRate, 34 }
            };

            m_Table[DSPProcessingBlocks.BIQUAD_STEREO_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            m_Table[DSPProcessingBlocks.GAIN] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gain, 0 }
            };

            m_Table[DSPProcessingBlocks.DELAY_STEREO] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.DelaySamples, 0 }
            };

            m_Table[DSPProcessingBlocks.BIQUAD_MONO_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            m_Table[DSPProcessingBlocks.GAIN_MONO] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gain, 0 }
            };

            m_Table[DSPProcessingBlocks.DELAY_MONO] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.DelaySamples, 0 }
            };

            m_Table[DSPProcessingBlocks.ROUTING_STEREO_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.EnableUp, 0 },{ SubParameters.EnableDown, 1 }
            };
            m_Table[DSPProcessingBlocks.ROUTING_STEREO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.EnableUp, 0 },{ SubParameters.EnableDown, 1 }
            };

            m_Table[DSPProcessingBlocks.HWMUTE] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Mute, 0 }
            };

            m_Table[DSPProcessingBlocks.ROUTING_MONO_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Routing, 0 }
            };
            m_Table[DSPProcessingBlocks.ROUTING_MONO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Routing, 0 }
            };

            m_Table[DSPProcessingBlocks.ROUTING_MONO_DIRECT_x3] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Routing, 0 }
            };
            m_Table[DSPProcessingBlocks.ROUTING_MONO_DIRECT_x4] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Routing, 0 }
            };

            m_Table[DSPProcessingBlocks.EXTERNAL_STEREO_IN_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gpio, 0 }
            };
            m_Table[DSPProcessingBlocks.EXTERNAL_STEREO_IN_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gpio, 0 }
            };

            m_Table[DSPProcessingBlocks.EXTERNAL_STEREO_INOUT_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gpio, 0 }
            };
            // Several x1 external blocks expose Gpio at 0, while some x2 forms expose Low and High
            // at 0 and 1 instead, so a given sub-parameter is not available on every variant.
            m_Table[DSPProcessingBlocks.EXTERNAL_STEREO_INOUT_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Low, 0 },{ SubParameters.High, 1 }
            };

            m_Table[DSPProcessingBlocks.BIQUAD_CHANNELSWITCH_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            m_Table[DSPProcessingBlocks.EXTERNAL_MONO_IN_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gpio, 0 }
            };
            m_Table[DSPProcessingBlocks.EXTERNAL_MONO_IN_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Low, 0 },{ SubParameters.High, 1 }
            };

            m_Table[DSPProcessingBlocks.BIQUAD_MONO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            m_Table[DSPProcessingBlocks.EXTERNAL_MONO_INOUT_x1] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Gpio, 0 }
            };
            m_Table[DSPProcessingBlocks.EXTERNAL_MONO_INOUT_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Low, 0 },{ SubParameters.High, 1 }
            };

            m_Table[DSPProcessingBlocks.BIQUAD_MONO_x3] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.B0, 0 },{ SubParameters.B1, 1 },{ SubParameters.B2, 2 },{ SubParameters.A1, 3 },{ SubParameters.A2, 4 }
            };

            // BIQUAD6_MONO_x2 is not in IsSimpleOffset's list, so it is read with the simple
            // overload, and its Frequency, Enable and Gain offsets get no per-filter stride.
            m_Table[DSPProcessingBlocks.BIQUAD6_MONO_x2] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.Frequency, 0 },{ SubParameters.Enable, 1 },{ SubParameters.Gain, 2 }
            };

            m_Table[DSPProcessingBlocks.SLEWRATE_MONO_x0] = new Dictionary<SubParameters, UInt16> {
                { SubParameters.DampingFactor, 0 }
            };
        }

        /// <summary>
        /// Returns the stored offset unchanged; for example, GAIN with Gain gives 0, and
        /// COMPRESSOR_STEREO_x4 with ReleaseRate gives 36.
        /// </summary>
        public static UInt16 GetOffset(DSPProcessingBlocks blockId, SubParameters parameter)
        {
            if(!IsSimpleOffset(blockId))
            {
                throw new InvalidOperationException("Cannot retrieve a simple offset for the specified DSP processing block.");
            }
            return m_Table[blockId][parameter];
        }

        /// <summary>
        /// Returns the stored offset plus 5 × filterIndex; for example, BIQUAD_STEREO_x4 with
        /// filter 2 and A1 gives 3 + 10 = 13.
        /// </summary>
        public static UInt16 GetOffset(DSPProcessingBlocks blockId, Int32 filterIndex, SubParameters parameter)
        {
            if(IsSimpleOffset(blockId))
            {
                throw new InvalidOperationException("Cannot retrieve an indexed offset for the specified DSP processing block.");
            }
            // The sum is computed as Int32 and then cast to UInt16. In an unchecked context a
            // negative filterIndex wraps around: B0 with -1 gives -5, which becomes 65531. A sum
            // above 65535 also wraps instead of failing.
            return (UInt16)(m_Table[blockId][parameter] + (5 * filterIndex));
        }

        private static Boolean IsSimpleOffset(DSPProcessingBlocks blockId)
        {
            // Returns true for every block except the seven biquad blocks named here. A new
            // multi-filter block has to be added both to this list and to the table.
            return (blockId != DSPProcessingBlocks.BIQUAD_STEREO_x1 && blockId != DSPProcessingBlocks.BIQUAD_STEREO_x4 && blockId != DSPProcessingBlocks.BIQUAD_STEREO_x5 && blockId != DSPProcessingBlocks.BIQUAD_MONO_x1 && blockId != DSPProcessingBlocks.BIQUAD_MONO_x2 && blockId != DSPProcessingBlocks.BIQUAD_MONO_x3 && blockId != DSPProcessingBlocks.BIQUAD_CHANNELSWITCH_x1);
        }
    }
}
