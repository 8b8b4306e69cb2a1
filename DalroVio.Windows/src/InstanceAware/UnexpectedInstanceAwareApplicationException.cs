/*
 * Exception thrown by BaseInstanceAwareHandler.InitializeFirstInstance when the first instance
 * cannot set up its notifier or finish initialization, with the original failure kept as the inner
 * exception. It follows the standard constructor pattern and is hidden from editor completion.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalroVio.Windows.InstanceAware
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class UnexpectedInstanceAwareApplicationException : Exception
    {
        #region Constructors

        public UnexpectedInstanceAwareApplicationException() : base ("Unexpected exception while starting up instance aware application") { }

        public UnexpectedInstanceAwareApplicationException(string message) : base(message) { }

        /// <summary>
        /// This constructor rebuilds the exception from serialized data, as the Serializable
        /// attribute requires.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected UnexpectedInstanceAwareApplicationException(SerializationInfo info, StreamingContext context) 
            : base(info, context) { }

        public UnexpectedInstanceAwareApplicationException(string message, Exception inner) : base(message, inner) { }

        #endregion
    }
}
