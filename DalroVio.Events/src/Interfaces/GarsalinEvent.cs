/*
 * A raised or cleared event as a plain value holder: the definition text that produced it, whether
 * it is active, and the values that triggered it. All are set once by the constructor, since the
 * setters are private.
 */
using System;

namespace DalroVio.Events.Interfaces
{
    public class GarsalinEvent
    {
        #region Properties

        /// <summary>
        /// Gets the string that represents the event definition used to
        /// generate this event.
        /// </summary>
        public string Definition
        {
            get; private set;
        }

        /// <summary>
        /// Gets a value indicating if the event is in activate state.
        /// </summary>
        public bool Activated
        {
            get; private set;
        }

        /// <summary>
        /// Gets a tuple that contains the values that have triggered this
        /// event to be raised.
        /// </summary>
        public Object[] Values
        {
            get; private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// values is a params array, so callers may list values inline; it is stored without
        /// copying, and an explicit null leaves Values null.
        /// </summary>
        public GarsalinEvent(bool activated, String definition,
            params Object[] values)
        {
            Activated = activated;
            Definition = definition;
            Values = values;
        }

        #endregion
    }
}
