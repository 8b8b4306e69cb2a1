/*
 * Holds the settings of one parametric IIR filter band with its position index, and supports
 * copying and a tolerant comparison of two filters.
 */
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Interfaces;
using System;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class IirFilterStatus : IValuesEquatable<IirFilterStatus>, ICloneable<IirFilterStatus>
    {
        #region Public Properties

        public ParametricFilterType Type { get; set; }

        public bool Enable { get; set; }

        public double Frequency { get; set; }

        public double Q { get; set; }

        public double Gain { get; set; }

        public double Slope { get; set; }

        public uint Index { get; set; }

        #endregion Public Properties

        #region Public Methods

        public IirFilterStatus Clone()
        {
            return new IirFilterStatus
            {
                Enable = Enable,
                Gain = Gain,
                Type = Type,
                Q = Q,
                Slope = Slope,
                Frequency = Frequency,
                Index = Index
            };
        }

        /// <summary>
        /// Frequency, Q, Gain and Slope match when they differ by less than 0.01, Enable and Type
        /// must match exactly, and Index is not compared: a frequency of 1000.004 counts as equal
        /// to 1000, while 1000.02 does not. other must not be null.
        /// </summary>
        public bool IsEqual(IirFilterStatus other) =>
            Math.Abs(Frequency - other.Frequency) < 0.01 && Enable == other.Enable && Math.Abs(Slope - other.Slope) < 0.01 &&
            Math.Abs(Q - other.Q) < 0.01 && Type == other.Type && Math.Abs(Gain - other.Gain) < 0.01;

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
