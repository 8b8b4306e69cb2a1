/*
 * Exception thrown by the default InstanceAwareApplication.GenerateApplicationGuid when the entry
 * assembly has no Guid attribute and no subclass supplies an id. It offers the standard
 * constructor set and is hidden from editor completion.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalroVio.Windows.InstanceAware
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UndefinedApplicationGuidException : Exception
    {
        #region Constructors

        public UndefinedApplicationGuidException() : base("No application Guid was defined") { }

        public UndefinedApplicationGuidException(string message) : base(message) { }

        /// <summary>
        /// This constructor is used when a serialized instance is reconstructed, which the
        /// Serializable attribute requires.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected UndefinedApplicationGuidException(SerializationInfo info, StreamingContext context) 
            : base(info, context) { }

        public UndefinedApplicationGuidException(string message, Exception inner) : base(message, inner) { }

        #endregion
    }
}
