/*
 * Lets an implementing type expose the SmaartCommunicationManager it works through.
 */
using System.IO.Ports;

namespace DalroVio.SmaartProtocol.Interfaces
{
    public interface IProvideSmaartCommunicationManager
    {
        /// <summary>
        /// Get-only here, so callers cannot swap the manager through this interface.
        /// </summary>
        SmaartCommunicationManager SmaartCommunication { get; }
    }
}
