/*
 * A serializable IFunction that holds a function description and a list of actions. It raises
 * FunctionCall through OnFunctionCall and reports results to FunctionCallback through
 * OnFunctionCallback. When no callback has been set, the getter installs DefaultFunctionCallback,
 * which does nothing, so OnFunctionCallback can invoke it without a null check.
 */
using System;
using System.Collections.Generic;
using it.aldalia.Framework.Client.Actions;
using it.aldalia.Framework.Client.Search;
using log4net;
using it.aldalia.Framework.Client.Configuration;
using System.Windows.Forms;

namespace it.aldalia.Framework.Client.Functions
{
    [Serializable]
    public class ObjectFunction : IFunction
    {
        #region Private variables

        private FunctionDescription functionDescription = null;
        private List<IAction> actions = new List<IAction>();
        private FunctionCallbackDelegate functionCallback = null;
        #endregion Private

        public FunctionDescription FunctionDescription
        {
            get { return functionDescription; }
            set { functionDescription = value; }
        }

        public List<IAction> Actions
        {
            get { return actions; }
            set { actions = value; }
        }

        public event FunctionCallDelegate FunctionCall;
        public FunctionCallbackDelegate FunctionCallback 
        { 
            // The default is assigned lazily, and setting null makes the next read restore the
            // default.
            get { if (functionCallback == null) functionCallback = DefaultFunctionCallback; return functionCallback; } 
            set { functionCallback = value; }
        }
        /// <summary>
        /// Call parent FunctionCall event
        /// </summary>
        /// <param name="args">Function call arguments</param>
        protected virtual void OnFunctionCall(FunctionCallEventArgs args)
        {
            // With no subscribers, the call does nothing.
            if (FunctionCall != null) FunctionCall(this, args);
        }

        protected virtual void OnFunctionCallback(FunctionResult res)
        {
            this.FunctionCallback(this, res);
        }

        /// <summary>
        /// Subclasses can override this to handle results when no callback has been supplied.
        /// </summary>
        protected virtual void DefaultFunctionCallback(IFunction sender, FunctionResult res)
        {
        }

    }
}
