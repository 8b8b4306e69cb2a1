/*
 * Adapts a pair of delegates to IMathematicalFormula, with Apply and Reverse each calling just one
 * of them.
 */
using System;

namespace DalroVio.Mathematics
{
    public class FormulaWrapper : IMathematicalFormula
    {
        private readonly Func<double, double> m_apply;
        private readonly Func<double, double> m_reverse;

        #region Constructors
        /// <summary>
        /// Both delegates are checked for null here, so Apply and Reverse never call a missing one;
        /// nothing checks that reverse really undoes apply.
        /// </summary>
        public FormulaWrapper(Func<double, double> apply, Func<double, double> reverse)
        {
            if (apply == null)
                throw new ArgumentNullException(nameof(apply));

            if (reverse == null)
                throw new ArgumentNullException(nameof(reverse));

            m_apply = apply;
            m_reverse = reverse;
        }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            return m_apply(value);
        }

        public double Reverse(double value)
        {
            return m_reverse(value);
        }
        #endregion
    }
}
