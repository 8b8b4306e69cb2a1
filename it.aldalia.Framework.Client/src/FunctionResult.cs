/*
 * Holds the outcome of a function run: a success flag, an optional state object and an optional
 * exception.
 */
using System;

namespace it.aldalia.Framework.Client
{
    public class FunctionResult
    {
        private object state = null;
        private bool success = true;        
        private Exception error = null;

        public FunctionResult() : this(true, null, null) { }

        public FunctionResult(object state) : this(true, state, null) { }

        /// <summary>
        /// The exception constructor marks failure and carries no state. All three values stay
        /// writable, so Success is not kept in step with Error.
        /// </summary>
        public FunctionResult(Exception error) : this(false, null, error) { }

        public FunctionResult(bool success, object state, Exception error)
        {
            this.success = success;
            this.state = state;
            this.error = error;
        }

        public bool Success
        {
            get { return success; }
            set { success = value; }
        }

        public object State
        {
            get { return state; }
            set { state = value; }
        }

        public Exception Error
        {
            get { return error; }
            set { error = value; }
        }
        
    }
}
