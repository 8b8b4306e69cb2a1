using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations;

/// <summary>
/// Represent the result of the get current pair operation
/// </summary>
public class GetCurrentPairOperation : EchoOperation
{
    /// <summary>
    /// Current curve name
    /// </summary>
    public string PairName { get; private set; } = string.Empty;

    /// <inheritdoc/>
    public GetCurrentPairOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
    {
        if (!IsValid)
        {
            return;
        }

        // A present but null Pair is treated as missing, so a valid operation always has a
        // non-null PairName.
        if (!ParmetersDictionary.TryGetValue("Pair", out string pairName) ||
            pairName == null)
        {
            IsValid = false;
            return;
        }
        PairName = pairName;
    }
}
