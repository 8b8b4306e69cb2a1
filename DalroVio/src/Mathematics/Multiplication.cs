namespace DalroVio.Mathematics
{
    /// <summary>
    /// Multiplies a constant; Reverse undoes it.
    /// </summary>
    public class Multiplication : IMathematicalFormula
    {
        #region Fields
        private readonly double m_operationValue;
        #endregion
        #region Constructors
        public Multiplication(double value)
        {
            m_operationValue = value;
        }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            return value * m_operationValue;
        }

        public double Reverse(double value)
        {
            return value / m_operationValue;
        }
        #endregion
    }
}
