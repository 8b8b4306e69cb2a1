/*
 * Raises a value to a fixed power, or a fixed base to the value, and inverts that with a root or a
 * logarithm; ValueIsExponent picks the mode once, at construction.
 */
using System;

namespace DalroVio.Mathematics
{
    public class Exponential : IMathematicalFormula
    {
        #region Constructors
        public Exponential(double exponent)
            : this(exponent, false)
        {
        }

        public Exponential(double exponent, bool valueIsExponent)
        {
            Exponent = exponent;
            ValueIsExponent = valueIsExponent;
        }
        #endregion
        #region Properties
        public double Exponent { get; }

        public bool ValueIsExponent { get; }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            // With Exponent 2, the value 3 gives 9 in the default mode and 8 when the value is the
            // exponent.
            return ValueIsExponent ? Math.Pow(Exponent, value) : Math.Pow(value, Exponent);
        }

        public double Reverse(double value)
        {
            // Each mode inverts its Apply: 9 gives 3 by square root, and 8 gives 3 by logarithm
            // base 2.
            return ValueIsExponent ? Math.Log(value, Exponent) : Math.Pow(value, 1.0 / Exponent);
        }
        #endregion
    }
}
