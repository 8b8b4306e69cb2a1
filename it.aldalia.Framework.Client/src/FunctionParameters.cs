/*
 * FunctionParameters is a string-keyed bag of values. FunctionCallEventArgs carries a function's
 * Guid, an optional container control, and such a bag built from a flat argument list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace it.aldalia.Framework.Client
{
    public class FunctionParameters : Dictionary<string, object>
    {
    }

    public class FunctionCallEventArgs : EventArgs
    {
        private Guid functionKey;
        private FunctionParameters parameters;
        private Control container;

        public FunctionCallEventArgs(Guid functionKey) : this(functionKey, null, new object[] {}) { }

        public FunctionCallEventArgs(Guid functionKey, params object[] list) : this(functionKey, null, list) { }

        public FunctionCallEventArgs(Guid functionKey, Control container) : this(functionKey, container, new object[] { }) { }

        /// <summary>
        /// The list is read as alternating name/value pairs, so ("id", 5, "mode", "edit") gives
        /// id=5 and mode="edit". A list with a single element is ignored, each even-position item
        /// must be a string, and a repeated name keeps the later value.
        /// </summary>
        public FunctionCallEventArgs(Guid functionKey, Control container, params object[] list)
        {
            this.functionKey = functionKey;
            this.parameters = new FunctionParameters();
            if (list.Length > 1)
                for (int i = 0; i < list.Length; i = i + 2)
                    parameters[(string)list[i]] = list[i + 1];

            this.container = container;
        }

        public Guid FunctionKey
        {
            get { return functionKey; }
        }

        public FunctionParameters Parameters
        {
            get { return parameters; }
        }

        public Control Container
        {
            get { return container; }
        }        
    }    
}
