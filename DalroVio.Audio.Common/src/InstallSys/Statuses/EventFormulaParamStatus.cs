/*
 * Wraps one untyped formula parameter value and copies it on request.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Common.InstallSys.Statuses
{
    public class EventFormulaParamStatus : ICloneable<EventFormulaParamStatus>
    {
        #region Public Properties

        public object Value { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Value is copied as a reference: if it holds a mutable object, the original and the clone
        /// share that object.
        /// </summary>
        public EventFormulaParamStatus Clone()
        {
            return new EventFormulaParamStatus
            {
                Value = Value
            };
        }

        #endregion Public Methods

        #region Explicit Interfaces Methods

        object System.ICloneable.Clone() => Clone();

        #endregion Explicit Interfaces Methods
    }
}
