/*
 * Represents an executable action that asks for a function to be run by raising FunctionCall with
 * the Guid from its ActionDescription. Enabled and Parent store state and raise their change
 * events only when the new value differs. Subclasses can override Execute or the change hooks, and
 * only they can set Enabled.
 */
using System;
using it.aldalia.Util;
using it.aldalia.Framework.Client.Functions;
using it.aldalia.Framework.Client;

namespace it.aldalia.Framework.Client.Actions
{
    public class Action : IAction
    {
        private ActionDescription actionDescription;
        private FunctionDescription functionDescription;
        /// <summary>
        /// Starts false, so setting Enabled to false before any true raises no EnabledChanged.
        /// </summary>
        private bool enabled=false;

        public void OnFunctionCall(FunctionCallEventArgs args)
        {
            // With no subscribers the call does nothing.
            if (FunctionCall != null)
            {
                FunctionCall(this, args);
            }

        }
        public event FunctionCallDelegate FunctionCall;

        public bool Enabled
        {
            get { return enabled ; }
            protected set
            {
                // Assigning the current value again is silent; EnabledChanged fires only on a real
                // change.
                if (value != enabled)
                {
                    enabled = value;
                    OnEnableChanged();
                }
            }
        }
        public event EventHandler EnabledChanged;
        protected virtual void OnEnableChanged() { if (EnabledChanged!=null) EnabledChanged(this,EventArgs.Empty); }

        IFunction parent=null;
        public IFunction Parent
        {
            get 
            {
                return parent;
            }
            set
            {
                // Interfaces have no operator overloads, so this is a reference comparison; only a
                // different instance raises ParentChanged.
                if ( value != parent)
                {
                    parent=value;
                    OnParentChanged();
                }
            }
        }
        public event EventHandler ParentChanged;
        protected virtual void OnParentChanged() { if (ParentChanged != null) ParentChanged(this, EventArgs.Empty); }

        public virtual void Execute() {

            // ActionDescription must be set first; a null description throws here.
            OnFunctionCall(new FunctionCallEventArgs(this.actionDescription.FunctionGuid));
        }

        public ActionDescription ActionDescription
        {
            get
            {
                return actionDescription;
            }
            set
            {
                actionDescription = value;
            }
        }
    }
}
