using DalroVio.Collections.Threading;
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Interface defining the capability of an object to
    /// provide periodic command invoke (auto invoke).
    /// </summary>
    public interface IProvidePeriodicCommands
    {
        /// <summary>
        /// A thread safe container able to hold any PeriodicInvokeCommandData object.
        /// These object will be periodically checked if their command can be invoked.
        /// Periodic scheduling is defined internally to each PeriodicInvokeCommandData object.
        /// </summary>
        ThreadSafeDictionary<string, PeriodicInvokeCommandData> AutoInvokeRegister { get; }

        /// <summary>
        /// Adds the specified PeriodicInvokeCommandData to AutoInvokeRegister
        /// </summary>
        /// <param name="data">the PeriodicInvokeCommandData to register for periodic command invoke</param>
        /// <returns>true if added, otherwise false</returns>
        bool AddPeriodicInvoke( PeriodicInvokeCommandData data );

        /// <summary>
        /// Removes the specified PeriodicInvokeCommandData from AutoInvokeRegister
        /// </summary>
        /// <param name="data">the PeriodicInvokeCommandData to exclude from periodic command invoke</param>
        /// <returns>true if removed, otherwise false</returns>
        bool RemovePeriodicInvoke( PeriodicInvokeCommandData data );
    }
}
