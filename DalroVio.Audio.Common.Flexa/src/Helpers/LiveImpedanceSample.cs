/*
 * Holds impedance readings as four parallel float lists that grow together, so index i in each
 * list belongs to the same sample point. AddValues appends a batch under a lock and then turns
 * each new raw variance entry into a ratio against its magnitude. Clear empties all four lists
 * under the same lock.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Helpers
{
    /// <summary>
    /// Class to keep the device's impedance samples and perform operations over them
    /// </summary>
    public class LiveImpedanceSample
    {
        #region Members

        public List<float> Frequency { get; private set; }
        
        public List<float> Magnitude { get; private set; }

        public List<float> Phase { get; private set; }
        
        public List<float> Variance { get; private set; }

        #endregion // Members

        #region Constructors

        public LiveImpedanceSample()
        {
            Frequency = new List<float>();
            Magnitude = new List<float>();
            Phase = new List<float>();
            Variance = new List<float>();
        }

        /// <summary>
        /// Starts from empty lists and copies the given values in with AddRange, so the caller's
        /// lists are not kept or changed.
        /// </summary>
        public LiveImpedanceSample(List<float> frequency, List<float> magnitude, List<float> phase, List<float> variance)
        {
            Frequency = new List<float>();
            Magnitude = new List<float>();
            Phase = new List<float>();
            Variance = new List<float>();

            AddValues(frequency, magnitude, phase, variance);
        }

        #endregion // Constructor

        #region Methods

        public void AddValues(List<float> frequency, List<float> magnitude, List<float> phase, List<float> variance)
        {
            // If any input is null the whole batch is dropped without error, so a partial batch
            // never lands in only some of the lists.
            if(frequency == null || magnitude == null || phase == null || variance == null)
            {
                return;
            }

            // Locks on the Frequency list object. Clear takes the same lock, so an append and its
            // variance conversion cannot interleave with a clear.
            lock (Frequency)
            {
                // Remembers where the new batch begins, so ComputeVariance converts only the
                // appended entries and leaves earlier, already converted ones alone.
                int startIndex = Frequency.Count;

                Frequency.AddRange(frequency);
                Magnitude.AddRange(magnitude);
                Phase.AddRange(phase);
                Variance.AddRange(variance);

                ComputeVariance(startIndex);
            }
        }

        /// <summary>
        /// Resets the available flexa's impedance sample
        /// </summary>
        public void Clear()
        {
            lock (Frequency)
            {
                Frequency.Clear();
                Magnitude.Clear();
                Phase.Clear();
                Variance.Clear();
            }
        }

        private void ComputeVariance(int startIndex)
        {
            // Reads Magnitude and Variance at every index below Frequency.Count, so the four
            // inputs to AddValues need equal lengths.
            for (int i = startIndex; i < Frequency.Count; i++)
            {
                if (Magnitude[i] != 0)
                {
                    // Replaces the raw value with 1 - sqrt(variance) / magnitude. For example,
                    // variance 4 and magnitude 10 give 1 - 2/10 = 0.8. A negative raw variance
                    // yields NaN.
                    Variance[i] = Convert.ToSingle(1.0 - (Math.Sqrt(Variance[i]) / Magnitude[i]));
                }
                else
                {
                    // A zero magnitude would divide by zero, so the ratio is stored as 0 instead.
                    Variance[i] = 0;
                }
            }
        }
        #endregion // Methods
    }
}
