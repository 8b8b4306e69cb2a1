/*
 * Reads the pair name and delay value from a reply; the analyzer uses it both to find the delay
 * and to set delay compensation.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations
{
    /// <summary>
    /// Rappresent a delay operation
    /// </summary>
    public class DelayOperation : EchoOperation
    {
        public string PairName { get; private set; } = string.Empty;

        public float Delay { get; private set; }

        /// <inheritdoc/>
        public DelayOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
        {
            // An operation already invalid after the base parse keeps an empty pair name and a
            // zero delay.
            if (!this.IsValid)
            {
                return;
            }

            // Both parameters are required, and if either is missing the operation is marked
            // invalid and nothing is stored.
            if (!this.ParmetersDictionary.TryGetValue("Pair", out string pairName) ||
                !this.ParmetersDictionary.TryGetValue("Delay", out float delay))
            {
                this.IsValid = false;
                return;
            }
            // A null pair name is stored as empty so that PairName is never null.
            this.PairName = pairName ?? string.Empty; ;
            this.Delay = delay;
        }
    }
}
