using it.aldalia.Framework.Client.Actions;
using System.Collections.Generic;

namespace it.aldalia.Framework.Client.Functions
{
    /// <summary>
    /// Singleton presumably reuses one instance while Standard loads anew; the enum alone does not
    /// say.
    /// </summary>
    public enum FunctionLoadMethod
    {
        Standard,
        Singleton
    };

    /// <summary>
    /// Where a function's view is placed; None for no placement.
    /// </summary>
    public enum FunctionLocation
    {
        None,
        Body,
        Left,
        Right,
        Bottom,
        Dialog
    }

    /// <summary>
    /// The actions part of IFunction; the rest is in IFunction.cs.
    /// </summary>
    public partial interface IFunction
    {
        List<IAction> Actions { get; set; }
    }
}
