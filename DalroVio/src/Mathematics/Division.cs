/*
 * Divides a value by a fixed divisor and undoes it by multiplying back, e.g. divisor 4 turns 10
 * into 2.5 and 2.5 back into 10.
 */
namespace DalroVio.Mathematics
{
    public class Division : IMathematicalFormula
    {
        #region Fields
        private readonly double m_operationValue;
        #endregion
        #region Constructors
        public Division(double value)
        {
            m_operationValue = value;
        }
        #endregion
        #region Methods
        public double Apply(double value)
        {
            // A zero divisor yields infinity or NaN here, not an exception.
            return value / m_operationValue;
        }

        public double Reverse(double value)
        {
            return value * m_operationValue;
        }
        #endregion
    }
}
