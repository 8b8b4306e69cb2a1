using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// Impedance function measures including frequency, magnitude, phase and variance.
    /// </summary>
    public class LiveImpedanceSample
    {
        /// <summary>
        /// Frequency values list.
        /// </summary>
        public List<float> Frequency { get; private set; }

        /// <summary>
        /// Frequency magnitude list.
        /// </summary>
        public List<float> Magnitude { get; private set; }

        /// <summary>
        /// Frequency phase list.
        /// </summary>
        public List<float> Phase { get; private set; }

        /// <summary>
        /// Frequency variance list.
        /// </summary>
        public List<float> Variance { get; private set; }

        /// <summary>
        /// Initialize a blank impedance sample definition.
        /// </summary>
        public LiveImpedanceSample()
        {
            Frequency = new List<float>();
            Magnitude = new List<float>();
            Phase     = new List<float>();
            Variance  = new List<float>();
        }

        /// <summary>
        /// Initialize the object with provided data.
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="magnitude"></param>
        /// <param name="phase"></param>
        /// <param name="variance"></param>
        public LiveImpedanceSample(List<float> frequency, List<float> magnitude, List<float> phase, List<float> variance)
        {
            // Fresh lists are created here so the caller's lists are appended, not adopted, and
            // later changes to them do not reach this sample.
            Frequency = new List<float>();
            Magnitude = new List<float>();
            Phase     = new List<float>();
            Variance  = new List<float>();

            AddValues(frequency, magnitude, phase, variance);
        }

        /// <summary>
        /// Compute the variance based on the newly added data.
        /// </summary>
        /// <param name="startIndex">Index of the first newly added value.</param>
        private void ComputeVariance(int startIndex)
        {
            // Loops to Frequency.Count but indexes Magnitude and Variance, so all four lists must
            // keep equal lengths or this throws.
            for (int i = startIndex; i < Frequency.Count; i++)
            {
                if (Magnitude[i] != 0)
                {
                    // Turns the raw variance into a confidence value: with variance 4 and
                    // magnitude 10, the result is 1 - 2/10 = 0.8; it falls below zero once the
                    // standard deviation exceeds the magnitude.
                    Variance[i] = Convert.ToSingle(1.0 - Math.Sqrt(Variance[i]) / Magnitude[i]);
                }
                else
                {
                    // A zero magnitude would divide by zero, so its confidence is forced to 0.
                    Variance[i] = 0;
                }
            }
        }

        /// <summary>
        /// Add all new values to the current lists.
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="magnitude"></param>
        /// <param name="phase"></param>
        /// <param name="variance"></param>
        public void AddValues(List<float> frequency, List<float> magnitude, List<float> phase, List<float> variance)
        {
            // Any null list aborts the whole add, keeping the four lists aligned by index.
            if (frequency == null || magnitude == null || phase == null || variance == null)
                return;

            // Recorded before appending so only new entries are converted; earlier entries already
            // hold confidence values and must not be converted again.
            int startIndex = Frequency.Count;

            Frequency.AddRange(frequency);
            Magnitude.AddRange(magnitude);
            Phase.AddRange(phase);
            Variance.AddRange(variance);

            // Perfom any additional computations on the newly added data.
            ComputeVariance(startIndex);
        }

        /// <summary>
        /// Clear all data.
        /// </summary>
        public void Clear()
        {
            Frequency.Clear();
            Magnitude.Clear();
            Phase.Clear();
            Variance.Clear();
        }
    }
}
