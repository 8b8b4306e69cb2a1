/*
 * Implements the curve-analyzer operations over the SAPI protocol. Each public method builds a
 * command, runs it through the inherited ExecuteCommand, and then checks the returned operation's
 * type, HasError and IsValid before reading its properties. Any failed check makes a query return
 * null and a setter return false, so callers never see partial results. GetCurves chains four
 * commands, and the last two need the group names returned by the first two. Overrides supply the
 * protocol-specific header, ping message, ports and parameter converter that the base class asks
 * for.
 */
using DalroVio.CurvesAnalyzer.Enums;
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.Extensions; //serve per l'enumerable merge
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.Sapi.Commands;
using DalroVio.SmaartProtocol.Sapi.Enums;
using SAPI_GROUP_TYPE = DalroVio.SmaartProtocol.Sapi.Enums.SAPI_GROUP_TYPE;
using DalroVio.SmaartProtocol.Sapi.Messages;
using DalroVio.SmaartProtocol.Sapi.Operations;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.SmaartProtocol.Sapi
{
    /// <summary>
    /// Accesso al protocollo SMAART7: implementazione di <see cref="BaseSmaartCurvesAnalyzer"/>.
    /// </summary>
    public class SapiCurvesAnalyzer : BaseSmaartCurvesAnalyzer
    {
        private const uint LISTEN_PORT = 25013; //porta per la ricezione delle risposte dei comandi

        /// <summary>
        /// Exposes LISTEN_PORT to the base class. It differs from the 25000 returned by
        /// GetPingPort.
        /// </summary>
        protected override uint ListenPort { get { return LISTEN_PORT; } }

        public override string Id
        {
            get
            {
                return "SAPI"; //ovvero, l'acronimo del protocollo SMAART7
            }
        }

        public override string Name
        {
            get
            {
                return "SmaartV8";
            }
        }

        /// <summary>
        /// Each call returns a new header object rather than a shared one.
        /// </summary>
        protected override ISmaartPacketHeader GetNewPacketHeader()
        {
            return new SAPI_PACKETHDR();
        }

        protected override ISmaartPingMessage GetNewPingMessageIstance(uint port)
        {
            return new SAPI_PING(port);
        }

        protected override int GetPingPort()
        {
            return 25000;
        }

        /// <summary>
        /// Asks for automatic delay finding (API_AUTO.Auto) on the named curve and reads the reply
        /// as a DelayOperation, widening its float Delay to double. Null means there was no usable
        /// reply: ExecuteCommand returned null or another type, the reply carries an error, or Meas
        /// or Delay is missing.
        /// </summary>
        public override double? ExecuteFindDelay(CurveInfos curveInfos)
        {
            if (!(ExecuteCommand(new DelayFindCommand(curveInfos.Name, API_AUTO.Auto)) is DelayOperation delayOperation) || delayOperation.IsValid == false || delayOperation.HasError)
            {
                return null;
            }

            return delayOperation.Delay;
        }

        /// <summary>
        /// Fetches the series of one curve, picking the spectrum or transfer group type from its
        /// IsSpectrum flag.
        /// </summary>
        public override GetCurveDataResult GetCurveData(CurveInfos curveInfos)
        {
            SAPI_GROUP_TYPE groupType = curveInfos.IsSpectrum ? SAPI_GROUP_TYPE.SapiGroupSpec : SAPI_GROUP_TYPE.SapiGroupXfer;

            if (!(ExecuteCommand(new MeasurementGetDataCommand(groupType, curveInfos.Name)) is MeasurementGetDataOperation measurementData) || measurementData.HasError || measurementData.IsValid == false || measurementData.Data == null)
            {
                return null;
            }

            // Magnitude and phase are required for every curve, but coherence is required only for
            // transfer curves. For example, a transfer curve whose reply lacks Coh returns null,
            // while a spectrum curve without Coh continues.
            if (!measurementData.Data.ContainsKey(API_DATA_TYPE.Mag) || !measurementData.Data.ContainsKey(API_DATA_TYPE.Phs) || (!curveInfos.IsSpectrum && !measurementData.Data.ContainsKey(API_DATA_TYPE.Coh)))
            {
                return null;
            }

            var mag = measurementData.Data[API_DATA_TYPE.Mag];
            var phs = measurementData.Data[API_DATA_TYPE.Phs];
            // Spectrum curves get an empty coherence list, never null, so the result always holds
            // four lists.
            var coh = curveInfos.IsSpectrum || !measurementData.Data.ContainsKey(API_DATA_TYPE.Coh) ? new List<float>() : measurementData.Data[API_DATA_TYPE.Coh];
            // The frequency of each bin; if it is absent, the list is empty instead of the whole
            // read failing.
            var freq = !measurementData.Data.ContainsKey(API_DATA_TYPE.Freq) ? new List<float>() : measurementData.Data[API_DATA_TYPE.Freq];

            return new GetCurveDataResult(freq, mag, phs, coh);
        }

        /// <summary>
        /// Lists the running curves. It first reads the current transfer and spectrum group names,
        /// then the members of each group. The name queries must come first because
        /// GroupGetStatusCommand needs those names, and any failed step aborts the whole listing
        /// with null.
        /// </summary>
        public override GetLiveCurvesResult GetCurves()
        {
            //load names of currently transfer-measures that are being executed
            if (!(ExecuteCommand(new GroupGetCurrentCommand(SAPI_GROUP_TYPE.SapiGroupXfer)) is GroupOperation xferGroupOperation) || xferGroupOperation.HasError || xferGroupOperation.IsValid == false || xferGroupOperation.GroupName == null)
            {
                return null;
            }

            //load names of currently spectrum-measures that are being executed
            if (!(ExecuteCommand(new GroupGetCurrentCommand(SAPI_GROUP_TYPE.SapiGroupSpec)) is GroupOperation specGroupOperation) || specGroupOperation.HasError || specGroupOperation.IsValid == false || specGroupOperation.GroupName == null)
            {
                return null;
            }

            string currentGroupXfer = xferGroupOperation.GroupName;
            string currentGroupSpec = specGroupOperation.GroupName;

            // load transfer-measures' names contained in the current transfer group
            if (!(ExecuteCommand(new GroupGetStatusCommand(SAPI_GROUP_TYPE.SapiGroupXfer, currentGroupXfer)) is GroupGetStatusOperation xferGroupGetStatusOperation) || xferGroupGetStatusOperation.HasError || xferGroupGetStatusOperation.IsValid == false || xferGroupGetStatusOperation.Members == null)
            {
                return null;
            }

            if (!(ExecuteCommand(new GroupGetStatusCommand(SAPI_GROUP_TYPE.SapiGroupSpec, currentGroupSpec)) is GroupGetStatusOperation specGroupGetStatusOperation) || specGroupGetStatusOperation.HasError || specGroupGetStatusOperation.IsValid == false || specGroupGetStatusOperation.Members == null)
            {
                return null;
            }

            // PER OGNI ELEMENTO DELLA LISTA DELLE TRANSFER-MEASURES DEL CURRENT/CORRENTE GRUPPO, CREA UN OGGETTO CurveInfos E RIEMPIE LA LISTA curvesInfos; LA LISTA SARA' COMPOSTA DUNQUE DA OGGETTI CurveInfos, INERENTI LE XFERMEAS CONTENUTE NEL CURRENT/CORRENTE GRUPPO
            var transferCurvesNamesList = specGroupGetStatusOperation.Members.Select(x => new CurveInfos(x, true, currentGroupSpec));

            // Despite its name, transferCurvesNamesList holds the spectrum members, built with
            // true and the spectrum group name. This list holds the transfer members, built with
            // false and the transfer group name. GetCurveData and GetCurveStatus later choose the
            // group type from that flag.
            var curvesNamesList = xferGroupGetStatusOperation.Members.Select(x => new CurveInfos(x, false, currentGroupXfer));

            // Merge comes from DalroVio.Extensions and combines both sequences into one result.
            // Because Select is deferred, the CurveInfos objects are only created when the
            // sequence is enumerated.
            return new GetLiveCurvesResult(curvesNamesList.Merge(transferCurvesNamesList));
        }

        /// <summary>
        /// Queries one curve, addressed by group type, group name and curve name. Unlike the delay
        /// commands, this one needs GroupName.
        /// </summary>
        public override GetCurveStatusResult GetCurveStatus(CurveInfos curveInfos)
        {
            SAPI_GROUP_TYPE groupType = curveInfos.IsSpectrum ? SAPI_GROUP_TYPE.SapiGroupSpec : SAPI_GROUP_TYPE.SapiGroupXfer;

            if (!(ExecuteCommand(new MeasurementGetStatusCommand(groupType, curveInfos.GroupName, curveInfos.Name)) is MesurementGetStatusOperation measurementStatus) || measurementStatus.HasError || measurementStatus.IsValid == false)
            {
                return null;
            }

            // Each API_STATE becomes a boolean by comparison with On, so any other state reads as
            // false. The average enum is converted by numeric value, so API_AVGERAGE and
            // AverageEnum must keep matching underlying values.
            return new GetCurveStatusResult(measurementStatus.TrackState == API_STATE.On, measurementStatus.Delay, measurementStatus.MeasurementState == API_STATE.On, (AverageEnum)measurementStatus.Average, measurementStatus.TraceColor);
        }

        /// <summary>
        /// The status operation also runs the inherited Gain check, so a valid reply needs Gain as
        /// well as State, DevOut, ChOut1, ChOut2 and Noise.
        /// </summary>
        public override GetGeneratorStatusResult GetGeneratorStatus()
        {
            if (!(ExecuteCommand(new GeneratorGetStatusCommand()) is GeneratorGetStatusOperation generatorGetStatus) || generatorGetStatus.HasError || generatorGetStatus.IsValid == false)
            {
                return null;
            }

            // A null noise name is passed on as an empty string.
            return new GetGeneratorStatusResult(generatorGetStatus.State == API_STATE.On, generatorGetStatus.NoiseName ?? string.Empty, generatorGetStatus.Gain);
        }

        /// <summary>
        /// Returns the single shared converter that decides how each reply parameter is typed.
        /// </summary>
        public override BaseSmaartParameterConverter GetParameterConverter()
        {
            return SapiParameterConverter.Instance;
        }

        /// <summary>
        /// Converts AverageEnum to API_AVGERAGE by numeric value, the reverse of the cast in
        /// GetCurveStatus. Success only requires a non-null, error-free, valid operation; the
        /// operation's type is not checked.
        /// </summary>
        public override bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state)
        {
            var avg = (API_AVGERAGE)state;

            SAPI_GROUP_TYPE groupType = curveInfos.IsSpectrum ? SAPI_GROUP_TYPE.SapiGroupSpec : SAPI_GROUP_TYPE.SapiGroupXfer;

            var operation = ExecuteCommand(new AvgSetCommand(groupType, curveInfos.Name, avg));

            return operation != null && operation.HasError == false && operation.IsValid;
        }

        /// <summary>
        /// The value is narrowed to float, so 1.23456789 becomes about 1.2345679. The target is
        /// identified by curve name alone, without its group.
        /// </summary>
        public override bool SetCurveDelayCompensation(CurveInfos curveInfos, double value)
        {
            if (!(ExecuteCommand(new DelaySetCommand(curveInfos.Name, (float)value)) is DelayOperation delaySetOperation) || delaySetOperation.HasError || delaySetOperation.IsValid == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps true to API_STATE.On and false to Off, and treats only a valid, error-free
        /// DelayTrackOperation as success.
        /// </summary>
        public override bool SetCurveDelayTracking(CurveInfos curveInfos, bool state)
        {
            var apiState = state ? API_STATE.On : API_STATE.Off;

            if (!(ExecuteCommand(new DelayTrackCommand(curveInfos.Name, apiState)) is DelayTrackOperation delayTrackOperation) || delayTrackOperation.HasError || delayTrackOperation.IsValid == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// true starts and false stops the measurement in the group type chosen from IsSpectrum,
        /// using the same success test as SetCurveAverage.
        /// </summary>
        public override bool SetCurvePlayStatus(CurveInfos curveInfos, bool state)
        {
            SAPI_GROUP_TYPE groupType = curveInfos.IsSpectrum ? SAPI_GROUP_TYPE.SapiGroupSpec : SAPI_GROUP_TYPE.SapiGroupXfer;

            var operation = state ? ExecuteCommand(new MeasurementStartCommand(groupType, curveInfos.Name)) : ExecuteCommand(new MeasurementStopCommand(groupType, curveInfos.Name));

            return operation != null && operation.HasError == false && operation.IsValid;
        }

        /// <summary>
        /// The level is narrowed to float. Success needs a valid GeneratorSetLevelOperation, whose
        /// constructor requires a Gain key in the reply.
        /// </summary>
        public override bool SetGeneratorLevel(double level)
        {
            if (!(ExecuteCommand(new GeneratorSetLevelCommand((float)level)) is GeneratorSetLevelOperation generatorLevelOperation) || generatorLevelOperation.HasError || generatorLevelOperation.IsValid == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// true sends the start command and false the stop command; any non-null, error-free, valid
        /// operation counts as success.
        /// </summary>
        public override bool SetGeneratorPlayStatus(bool isPlay)
        {
            var operation = isPlay ? ExecuteCommand(new GeneratorStartCommand()) : ExecuteCommand(new GeneratorStopCommand());

            return operation != null && operation.HasError == false && operation.IsValid;
        }
    }
}
