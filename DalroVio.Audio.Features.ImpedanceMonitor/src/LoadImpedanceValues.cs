/*
 * Collects frequency, phase, magnitude and variance samples in four lists, and AddValues appends
 * one batch of one type per call. After each call it re-evaluates completeness: phase, magnitude
 * and variance each need at least 128 entries, and frequency needs either none or at least 128.
 * When the values first become complete, the first 128 variance entries are rewritten in place as
 * one minus the square root of the variance divided by the magnitude.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Features.ImpedanceMonitor
{
    /// <summary>
    /// Represent a live amplifier load impedance value.
    /// </summary>
    public class LoadImpedanceValues
    {
        public enum ValueTypes
        {
            Frequency,
            Phase,
            Magnitude,
            Variance
        }

        public bool IsCompleted { get; private set; }

        private bool _varianceConverted;

        public List<float> Frequency { get; }

        public List<float> Phase { get; }

        public List<float> Magnitude { get; }

        public List<float> Variance { get; }

        public LoadImpedanceValues()
        {
            Frequency = new List<float>();
            Phase = new List<float>();
            Magnitude = new List<float>();
            Variance = new List<float>();
        }

        public void AddValues(IEnumerable<float> values, ValueTypes valueType)
        {
            switch (valueType)
            {
                case ValueTypes.Frequency:
                    Frequency.AddRange(values);
                    break;
                case ValueTypes.Phase:
                    Phase.AddRange(values);
                    break;
                case ValueTypes.Magnitude:
                    Magnitude.AddRange(values);
                    break;
                case ValueTypes.Variance:
                    Variance.AddRange(values);
                    break;
            }

            // For example, with no frequency data and 128 entries in each of the other lists the
            // values are complete, but 64 frequency entries keep them incomplete until that list
            // reaches 128.
            IsCompleted = (Frequency.Count >= 128 || Frequency.Count == 0) &&
                          (Phase.Count >= 128 && Magnitude.Count >= 128) && Variance.Count >= 128;
            if (IsCompleted && !_varianceConverted)
            {
                // Runs only the first time the values become complete, so the first 128 variance
                // entries are converted exactly once.
                _varianceConverted = true;
                for (var i = 0; i < 128; i++)
                {
                    if (Magnitude[i] != 0)
                    {
                        // For example, a variance of 4 and a magnitude of 8 give 1 - 2/8 = 0.75; a
                        // zero magnitude sets the entry to 0 instead of dividing.
                        Variance[i] = Convert.ToSingle(1 - Math.Sqrt(Variance[i])/Magnitude[i]);
                    }
                    else
                    {
                        Variance[i] = 0;
                    }
                }
            }
        }
    }
}
