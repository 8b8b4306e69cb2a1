using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Class <see cref="FdLimiterParameters"/> to contain parameters for FD limiter
    /// </summary>
    public class FdLimiterParameters : ParametersCollection
    {
        /// <summary>
        /// CurrentVersion for stream encoding
        /// </summary>
        public const byte CurrentVersion = 1;

        /// <summary>
        /// Max Filters 
        /// </summary>
        public const int MAX_FILTERS = 2;

        float m_AttackTime = 0.1f;
        bool m_IsEnabled;
        float m_HoldTime = 0.1f;
        float m_ReleaseTime = 1;
        float m_Threshold = 13;
        /// <summary>
        /// Gets the Binary size
        /// </summary>
        public int BinarySize { get; private set; }
        /// <summary>
        /// Gets the Attack Time
        /// </summary>
        public float AttackTime
        {
            get { return m_AttackTime; }
            set { m_AttackTime = value; }
        }
        /// <summary>
        /// Gets  if Enabled
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }
        /// <summary>
        /// Gets the Fdlimiter threshold 
        /// </summary>
        public float Threshold
        {
            get { return m_Threshold; }
            set { m_Threshold = value; }
        }
        /// <summary>
        /// Gets the ReleaseTime
        /// </summary>
        public float ReleaseTime
        {
            get { return m_ReleaseTime; }
            set { m_ReleaseTime = value; }
        }
        /// <summary>
        /// Gets the Filters
        /// </summary>
        public ReadOnlyCollection<ParametricFilterParameters> Filters { get; private set; }
        /// <summary>
        /// Gets and Sets the HoldTime
        /// </summary>
        public float HoldTime
        {
            get { return m_HoldTime; }
            set { m_HoldTime = value; }
        }
        /// <summary>
        /// constructor for Fd Limiter
        /// </summary>
        /// <param name="isFdLimiter"></param>
        public FdLimiterParameters(bool isFdLimiter = true)
        {
            SetFdLimiterConfig(isFdLimiter);
        }

        /// <summary>
        /// This function is to set fd Limiters
        /// </summary>
        /// <param name="isFdLimiter"></param>
        public void SetFdLimiterConfig(bool isFdLimiter)
        {
            // The fixed part is the version byte, 1 enable flag and four floats: 1 + 1 + 4 * 4 = 18
            // bytes. Decode reads the version byte before the size check and so needs one less.
            BinarySize = 18;

            List<ParametricFilterParameters> filters = new List<ParametricFilterParameters>();
            // input to determine if this is fdlimiter or power detector.
            // power detector does not have any filters
            if (isFdLimiter)
            {
                // Decode and Encode walk this list, so its length must match the number of filter
                // blocks in the stream.
                for (int i = 0; i < MAX_FILTERS; ++i)
                {
                    filters.Add(new ParametricFilterParameters());
                }
            }

            Filters = filters.AsReadOnly();

            // With both filters the total is 18 + 20 * 2 = 58 bytes. A power detector has no
            // filters and stays at 18.
            BinarySize += ParametricFilterParameters.BinarySize * Filters.Count();
        }

        /// <summary>
        /// DeCode function
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="decodedCount"></param>
        /// <returns></returns>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (count > 0)
            {
                // The first byte is a version tag. A version other than CurrentVersion, or fewer
                // than BinarySize - 1 bytes after the tag, makes Decode return false with
                // decodedCount of 0.
                byte version = buffer[offset];
                offset++;
                count--;
                if (version == CurrentVersion && count >= BinarySize - 1)
                {
                    int originalOffset = offset;
                    // The read order (enable, threshold, attack, release, hold) must match the
                    // write order in Encode.
                    offset += Utilities.ReadBinary(buffer, offset, out m_IsEnabled);
                    offset += Utilities.ReadBinary(buffer, offset, out m_Threshold);
                    offset += Utilities.ReadBinary(buffer, offset, out m_AttackTime);
                    offset += Utilities.ReadBinary(buffer, offset, out m_ReleaseTime);
                    offset += Utilities.ReadBinary(buffer, offset, out m_HoldTime);

                    // The remaining count is reduced so that each filter's size check sees only
                    // the bytes still left.
                    count -= (offset - originalOffset);

                    for (int i = 0; i < Filters.Count(); ++i)
                    {
                        int filtersOffset;
                        if (!Filters[i].Decode(buffer, offset, count, out filtersOffset))
                        {
                            // On a filter failure the count reports the bytes consumed so far,
                            // without the version byte.
                            decodedCount = offset - originalOffset;
                            return false;
                        }

                        offset += filtersOffset;
                        count -= filtersOffset;
                    }

                    // Adding 1 counts the version byte. For example, 17 header bytes plus two
                    // filters of 20 each plus 1 gives 58.
                    decodedCount = offset - originalOffset + 1;
                    return true;

                }
            }
            decodedCount = 0;
            return false;
        }
        /// <summary>
        /// Encode function
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(System.IO.Stream stream)
        {
            // A literal 1 is written here, so this byte has to be kept in step with CurrentVersion
            // by hand.
            stream.Write((byte)1);
            stream.Write(IsEnabled);
            stream.Write(Threshold);
            stream.Write(AttackTime);
            stream.Write(ReleaseTime);
            stream.Write(HoldTime);

            foreach (var filter in Filters)
            {
                filter.Encode(stream);
            }
        }
    }
}
