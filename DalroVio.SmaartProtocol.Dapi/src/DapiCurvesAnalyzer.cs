/*
 * Drives a remote analyzer over the DAPI message protocol, supplying the base analyzer with its
 * ports, packet header and ping message, and turning curve and generator requests into commands.
 * Each public method sends one or more commands through ExecuteCommand and maps the returned
 * operation to a result. It returns null or false when the operation is missing, reports an error
 * or is invalid. A curve is identified by a group name that packs a pair name and a measurement
 * id: GetCurves builds these names with GetMeasureGroupName, and the per-curve methods unpack them
 * with TryGetMeasureIdAndPairName before sending anything.
 */
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Dapi.Messages;
using DalroVio.SmaartProtocol.Dapi.Operations;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.SmaartProtocol.Dapi;

/// <summary>
/// Smaart Di live communication channel implementation
/// </summary>
public class DapiCurvesAnalyzer : BaseSmaartCurvesAnalyzer
{
    /// <summary>
    /// port on which the server will listen for incoming message on
    /// </summary>
    private const uint LISTEN_PORT = 25014;

    /// <summary>
    /// port on which the server will listen for incoming message on
    /// </summary>
    protected override uint ListenPort => LISTEN_PORT;

    /// <summary>
    /// id of the channel
    /// </summary>
    public override string Id => "DAPI";

    /// <summary>
    /// mame of the channel
    /// </summary>
    public override string Name => "Smaart Di";

    /// <summary>
    /// Returns a new instance of an <see cref="ISmaartPacketHeader"/> derived instance for the current smaart channel
    /// </summary>
    /// <returns></returns>
    protected override ISmaartPacketHeader GetNewPacketHeader()
    {
        return new DAPI_PACKETHDR();
    }

    /// <summary>
    /// Returns a new instance of an <see cref="ISmaartPingMessage"/> derived instance for the current smaart channel
    /// </summary>
    /// <returns></returns>
    protected override ISmaartPingMessage GetNewPingMessageIstance(uint port)
    {
        return new DAPI_PING(port);
    }

    /// <summary>
    /// Ping port remote port of the remote server
    /// </summary>
    /// <returns></returns>
    protected override int GetPingPort()
    {
        // Pings go to this fixed remote port, which is not the ListenPort used for incoming
        // messages.
        return 25000;
    }

    /// <inheritdoc/>
    public override double? ExecuteFindDelay(CurveInfos curveInfos)
    {
        // The curve passed in is not used: the delay is requested with API_AUTO_MEAS for whatever
        // the remote side has selected, and only a valid operation yields a value.
        var delayOp = ExecuteCommand<DelayOperation>(new FindDelayCommand(API_AUTO.API_AUTO_MEAS));
        if (delayOp == null || delayOp.HasError || !delayOp.IsValid)
        {
            return null;
        }

        return delayOp.Delay;
    }

    /// <inheritdoc/>
    public override GetCurveDataResult GetCurveData(CurveInfos curveInfos)
    {
        // The group name must carry both parts, so a name not built by GetMeasureGroupName returns
        // null before any command is sent.
        if (!TryGetMeasureIdAndPairName(curveInfos.GroupName, out var pairName, out var id))
        {
            return null;
        }

        var op = ExecuteCommand<GetMeasurementDataOperation>(new GetMeasurementDataCommand(id));

        if (op == null || op.HasError || !op.IsValid || op.Data == null)
        {
            return null;
        }
        // Samples and magnitude are required for every curve, and phase is required too unless the
        // curve is a spectrum, so a non-spectrum curve without phase returns null.
        if (!op.Data.ContainsKey(API_DATA_TYPE.API_DATA_SAMPLES) ||
            !op.Data.ContainsKey(API_DATA_TYPE.API_DATA_MAG))
        {
            return null;
        }
        if (!curveInfos.IsSpectrum && !op.Data.ContainsKey(API_DATA_TYPE.API_DATA_PHS))
        {
            return null;
        }
        var X = op.Data[API_DATA_TYPE.API_DATA_SAMPLES];
        var Y = op.Data[API_DATA_TYPE.API_DATA_MAG];
        // Spectrum curves always get empty phase and coherence lists; for other curves coherence
        // is optional and falls back to an empty list when absent.
        var Y1 = curveInfos.IsSpectrum || !op.Data.ContainsKey(API_DATA_TYPE.API_DATA_PHS) ?
            new List<float>() : op.Data[API_DATA_TYPE.API_DATA_PHS];
        var Y2 = curveInfos.IsSpectrum || !op.Data.ContainsKey(API_DATA_TYPE.API_DATA_COHER) ?
            new List<float>() : op.Data[API_DATA_TYPE.API_DATA_COHER];

        return new GetCurveDataResult(X, Y, Y1, Y2);
    }

    /// <inheritdoc/>
    public override GetLiveCurvesResult GetCurves()
    {
        // Builds the curve list for the currently selected pair only: it asks for the pair name
        // first, then for the info of the DapiIDMea and DapiIDRef measurements of that pair.
        var currentPairOp = ExecuteCommand<GetCurrentPairOperation>(new GetCurrentPairCommand());

        if (currentPairOp == null || currentPairOp.HasError || !currentPairOp.IsValid)
        {
            return null;
        }

        var pairName = currentPairOp.PairName;

        var infoOp = ExecuteCommand<GetMeasurementInfoOperation>(new GetMeasurementInfoCommand(DAPI_MEAS_ID.DapiIDMea, pairName));

        if (infoOp == null || infoOp.HasError || !infoOp.IsValid)
        {
            return null;
        }

        // The DapiIDMea and DapiIDRef curves are spectrum curves named after their channels; any
        // failed query returns null rather than a partial list.
        var curveInfos = new List<CurveInfos>()
        {
            new CurveInfos(infoOp.ChannelName, true, GetMeasureGroupName(pairName, DAPI_MEAS_ID.DapiIDMea))
        };
        infoOp = ExecuteCommand<GetMeasurementInfoOperation>(new GetMeasurementInfoCommand(DAPI_MEAS_ID.DapiIDRef, pairName));
        if (infoOp == null || infoOp.HasError || !infoOp.IsValid)
        {
            return null;
        }
        curveInfos.Add(new CurveInfos(infoOp.ChannelName, true, GetMeasureGroupName(pairName, DAPI_MEAS_ID.DapiIDRef)));

        // The DapiIDXfer curve is added without a query and is named after the pair itself. Its
        // non-spectrum flag is what makes GetCurveData require phase for it.
        curveInfos.Add(new CurveInfos(pairName, false, GetMeasureGroupName(pairName, DAPI_MEAS_ID.DapiIDXfer)));
        return new GetLiveCurvesResult(curveInfos);
    }

    /// <inheritdoc/>
    public override GetCurveStatusResult GetCurveStatus(CurveInfos curveInfos)
    {

        if (!TryGetMeasureIdAndPairName(curveInfos.GroupName, out var pairName, out var id))
        {
            return null;
        }

        var op = ExecuteCommand<GetMeasurementInfoOperation>(new GetMeasurementInfoCommand(id, pairName));

        if (op == null || op.HasError || !op.IsValid)
        {
            return null;
        }

        // A missing delay is reported as 0, and the average is cast by number, so AverageEnum and
        // the protocol's average values must keep matching numbers.
        return new GetCurveStatusResult(op.Track == API_STATE.API_STATE_ON, op.Delay ?? 0,
            op.State == API_STATE.API_STATE_ON, (AverageEnum)op.Average, op.TraceColor);

    }

    /// <inheritdoc/>
    public override GetGeneratorStatusResult GetGeneratorStatus()
    {
        var op = ExecuteCommand<GetGeneratorStatusOperation>(new GetGeneratorStatusCommand());

        if (op == null || op.HasError || !op.IsValid)
        {
            return null;
        }

        return new GetGeneratorStatusResult(op.State == API_STATE.API_STATE_ON, op.NoiseName, op.Gain);
    }

    /// <summary>
    /// Generates a group name given a pair and a measure id
    /// </summary>
    /// <param name="pairName"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetMeasureGroupName(string pairName, DAPI_MEAS_ID id)
    {
        // Joins the pair name and the integer id with a NUL character; for example, pair A and an
        // id whose integer value is 2 give A, a NUL, then "2". A pair name that itself contains
        // NUL would not split back into two parts.
        return $"{pairName}\0{(int)id}";
    }

    /// <inheritdoc/>
    public override BaseSmaartParameterConverter GetParameterConverter()
    {
        return DapiParameterConverter.Instance;
    }

    /// <inheritdoc/>
    public override bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state)
    {
        if (!TryGetMeasureIdAndPairName(curveInfos.GroupName, out var pairName, out var id))
        {
            return false;
        }

        // Only the pair name is sent and the parsed id is discarded. The spectrum flag picks
        // API_TYPE_MAG or API_TYPE_TF, and the average state is converted by numeric cast.
        var averageState = (API_AVGERAGE)state;
        var type = curveInfos.IsSpectrum ? DAPI_MEAS_TYPE.API_TYPE_MAG : DAPI_MEAS_TYPE.API_TYPE_TF;
        var op = ExecuteCommand(new SetAverageCommand(type, pairName, averageState));
        return op != null && !op.HasError && op.IsValid;
    }

    /// <inheritdoc/>
    public override bool SetCurveDelayCompensation(CurveInfos curveInfos, double value)
    {
        // Neither this method nor delay tracking uses the curve passed in, and the value is
        // narrowed from double to float before sending.
        var op = ExecuteCommand<DelayOperation>(new SetDelayCommand((float)value));
        return op != null && !op.HasError && op.IsValid;
    }

    /// <inheritdoc/>
    public override bool SetCurveDelayTracking(CurveInfos curveInfos, bool state)
    {
        var op = ExecuteCommand<SetDelayTrackingOperation>(new SetDelayTrackingCommand(state ? API_STATE.API_STATE_ON : API_STATE.API_STATE_OFF));
        return op != null && !op.HasError && op.IsValid;
    }

    /// <inheritdoc/>
    public override bool SetCurvePlayStatus(CurveInfos curveInfos, bool state)
    {
        if (!TryGetMeasureIdAndPairName(curveInfos.GroupName, out var pairName, out var id))
        {
            return false;
        }

        // Start and stop target the measurement id parsed from the group name; the pair name is
        // not sent.
        var op = state ?
            ExecuteCommand(new MeasurementStartCommand(id)) :
            ExecuteCommand(new MeasurementStopCommand(id));

        return op != null && !op.HasError && op.IsValid;
    }

    /// <inheritdoc/>
    public override bool SetGeneratorLevel(double level)
    {
        var op = ExecuteCommand<SetGeneratorLevelOperation>(new SetGeneratorLevelCommand((float)level));
        return op != null && !op.HasError && op.IsValid;
    }

    /// <inheritdoc/>
    public override bool SetGeneratorPlayStatus(bool isPlay)
    {
        var op = isPlay ?
            ExecuteCommand(new GeneratorStartCommand()) :
            ExecuteCommand(new GeneratorStopCommand());
        return op != null && !op.HasError && op.IsValid;
    }

    /// <summary>
    /// Extracts the pair name and the measure id from a group name
    /// </summary>
    /// <param name="groupName"></param>
    /// <param name="pairName"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool TryGetMeasureIdAndPairName(string groupName, [MaybeNullWhen(false)] out string pairName, out DAPI_MEAS_ID id)
    {
        pairName = null;
        id = DAPI_MEAS_ID.DapiIDMea;
        // Exactly two parts are accepted: A, NUL, "2" splits into A and "2", while a name with no
        // NUL or with several NULs fails.
        var parts = groupName.Split('\0');
        if (parts.Length != 2)
        {
            return false;
        }

        pairName = parts[0];
        if (!int.TryParse(parts[1], out var n))
        {
            return false;
        }
        // The parsed integer is cast to the id without checking it against the defined values.
        id = (DAPI_MEAS_ID)n;
        return true;
    }
}
