/*
 * Holds a speaker's gain, mute, polarity and delay within a scene, with a copy and a tolerant
 * equality check.
 */
using DalroVio.Interfaces;
using System;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class SpeakerSceneStatus : ICloneable<SpeakerSceneStatus>, IValuesEquatable<SpeakerSceneStatus>
    {
        #region Public Properties

        public uint SpeakerId { get; set; }

        public double Gain { get; set; }

        public bool Mute { get; set; }

        public bool Polarity { get; set; }

        public double Delay { get; set; }

        #endregion Public Properties

        #region Public Methods

        public SpeakerSceneStatus Clone()
        {
            return new SpeakerSceneStatus()
            {
                SpeakerId = SpeakerId,
                Delay = Delay,
                Gain = Gain,
                Mute = Mute,
                Polarity = Polarity
            };
        }

        /// <summary>
        /// Gain and Delay match within 0.0001, and Mute and Polarity must match exactly, so a delay
        /// of 2.00005 equals 2.0 but 2.0002 does not. status must not be null.
        /// </summary>
        public bool IsEqual(SpeakerSceneStatus status) =>
            SpeakerId == status.SpeakerId && Math.Abs(Gain - status.Gain) < 0.0001 && Mute == status.Mute &&
            Math.Abs(Delay - status.Delay) < 0.0001 && Polarity == status.Polarity;

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
