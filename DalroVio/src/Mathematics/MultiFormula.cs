using System;
using System.Linq;

namespace DalroVio.Mathematics
{
    /// <summary>
    /// Chains formulas: Apply runs them in order, Reverse undoes them in the opposite order.
    /// </summary>
    public class MultiFormula : IMathematicalFormula
    {
        private readonly IMathematicalFormula[] m_formulas;

        #region Constructors
        public MultiFormula(params IMathematicalFormula[] formulas)
        {
            if (formulas == null || formulas.Any(f => f == null))
                throw new ArgumentNullException(nameof(formulas));

            m_formulas = formulas;
        }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            foreach (var formula in m_formulas)
                value = formula.Apply(value);

            return value;
        }

        public double Reverse(double value)
        {
            for (var i = m_formulas.Length - 1; i >= 0; i--)
                value = m_formulas[i].Reverse(value);

            return value;
        }
        #endregion
    }
}
