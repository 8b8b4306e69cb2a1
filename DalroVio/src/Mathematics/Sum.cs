namespace DalroVio.Mathematics
{
    /// <summary>
    /// Adds a constant; Reverse undoes it.
    /// </summary>
    public class Sum : IMathematicalFormula
    {
        #region Fields
        private readonly double m_operationValue;
        #endregion
        #region Constructors
        public Sum(double value)
        {
            m_operationValue = value;
        }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            return value + m_operationValue;
        }

        public double Reverse(double value)
        {
            return value - m_operationValue;
        }
        #endregion
    }
}
