using System;
using it.aldalia.Framework.Client.Actions;

namespace it.aldalia.Framework.Client.Functions
{
    /// <summary>
    /// Handlers receive the call arguments as plain EventArgs and must cast to the concrete type.
    /// </summary>
    public delegate void FunctionCallDelegate(IFunction sender, EventArgs filterData);
    public delegate void FunctionCallbackDelegate(IFunction sender, FunctionResult res);
    
    
    /// <summary>
    /// Describes a callable function
    /// </summary>
    public partial interface IFunction
    {

        /// <summary>
        /// Occurs when the function is called
        /// </summary>
        event FunctionCallDelegate FunctionCall;
        /// <summary>
        /// Invoked to report a FunctionResult back after the call completes.
        /// </summary>
        FunctionCallbackDelegate FunctionCallback { get; set; }

        /// <summary>
        /// Gets or sets the function description
        /// </summary>
        /// <value>The function description</value>
        FunctionDescription FunctionDescription
        {
            get;
            set;
        }

    }
}
