/*
 * Extracts the generator's state, gain, output device, two output channels and noise name from a
 * reply; DapiCurvesAnalyzer reads only State, NoiseName and Gain from it.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations;

/// <summary>
/// Dapi generator operation status
/// </summary>
public class GetGeneratorStatusOperation : EchoOperation
{
    public API_STATE State { get; private set; }

    public string DeviceName { get; private set; } = string.Empty;
    public string FirstChannelName { get; private set; } = string.Empty;
    public string SecondChannelName { get; private set; } = string.Empty;
    public string NoiseName { get; private set; } = string.Empty;

    public float Gain { get; private set; }

    /// <inheritdoc/>
    public GetGeneratorStatusOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
    {
        if (!IsValid)
        {
            return;
        }

        // All six parameters must be present. The first missing one short-circuits the check,
        // marks the operation invalid and leaves every property at its default.
        if (!ParmetersDictionary.TryGetValue("State", out int state) ||
            !ParmetersDictionary.TryGetValue("Gain", out float levelGain) ||
            !ParmetersDictionary.TryGetValue("DevOut", out string devOut) ||
            !ParmetersDictionary.TryGetValue("ChOut1", out string chOut1) ||
            !ParmetersDictionary.TryGetValue("ChOut2", out string chOut2) ||
            !ParmetersDictionary.TryGetValue("Noise", out string noiseName))
        {
            IsValid = false;
            return;
        }
        // The integer state is cast without a range check, and the analyzer treats only
        // API_STATE_ON as playing.
        State = (API_STATE)state;
        Gain = levelGain;
        // Null strings become empty, so callers never see null names.
        DeviceName = devOut ?? string.Empty;
        FirstChannelName = chOut1 ?? string.Empty;
        SecondChannelName = chOut2 ?? string.Empty;
        NoiseName = noiseName ?? string.Empty;
    }
}
