/*
 * Models one SpeakerMate unit that sits on one way of a Flexa rack amplifier, and mirrors its
 * state (name, notes, position, temperature, orientation, analog input, voltages, firmware) in
 * properties that raise change events. Each remote operation goes through the amplifier's
 * SpeakerMate client, addressed by the channel's GlobalIndex and this unit's Id, with a token
 * linked to the dispose token. Each outcome feeds HandleApiSucceeded or HandleApiError, which keep
 * m_apiLost up to date; IsLost combines that flag with the amplifier's link state. Setters write
 * to the device first and change the local property only after the write is confirmed. A firmware
 * update reports progress through SetUpdateProgress and ends with FinalizeFirmwareUpdate or
 * OnUpdateFailed, and GetStatus, SetStatus and FromStatus move the persisted state through a
 * BaseStatus registry.
 */
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Serialization;
using DalroVio.Utilities;
using DalroVio.WebSDK.SpeakerMate;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.WebSDK.SpeakerMate.Requests;
using DalroVio.WebSDK.SpeakerMate.Responses;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Represents a SpeakerMate backed by a Flexa amplifier
    /// </summary>
    public partial class SpeakerMate : DisposablePropertyChangedBase, ISpeakerMate
    {
        #region Fields

        /// <summary>
        /// Cancelled in DisposeManagedResources; every remote call links its own token to this one,
        /// so disposal aborts requests still in flight.
        /// </summary>
        private readonly CancellationTokenSource m_disposeCancellationTokenSource;

        /// <summary>
        /// The same object as Amplifier, kept with its concrete type to reach GetSpeakerMateClient,
        /// LinkStateChanged, IsLinkActive and TryInitializeSpeakerMates.
        /// </summary>
        private readonly FlexaRackAmplifier m_flexa;

        /// <summary>
        /// The way my channel is part of
        /// </summary>
        private readonly Way m_way;

        /// <summary>
        /// Built with the single-callback Timer constructor, so it stays idle until Blink arms it
        /// as a one-shot timer.
        /// </summary>
        private readonly Timer m_blinkTimer;

        /// <summary>
        /// Set by a NotFound error and after a finalized firmware update, cleared by any successful
        /// call; it is one of the two inputs to IsLost.
        /// </summary>
        private bool m_apiLost;

        private string m_brandName;

        private double m_distance;

        private FirmwareVersion m_firmwareVersion;

        private bool m_isBlinking;

        private bool m_isInitialized;

        private bool m_isInitializing;

        private bool m_isLost;

        private bool m_isUpdating;

        private string m_modelName;

        private string m_name;

        private string m_notes;

        private Vector3 m_orientationVector;

        private uint m_position;

        private string m_speakerSerialNumber;

        private double m_temperature;

        /// <summary>
        /// Holds the device reading multiplied by 100, as done in UpdateMeters and
        /// UpdateExtAnalogInput.
        /// </summary>
        private double m_externalAnalogInput;

        /// <summary>
        /// Fixed at 2.5 in the constructor and read only by ExtAnalogInputVoltage.
        /// </summary>
        private double m_externalAnalogInputFactor;

        private double m_updateProgress;

        private double m_voltageCarrier;

        private double m_voltageMeasured;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Same instance as m_flexa, exposed through the interface type.
        /// </summary>
        public ICanSupportSpeakerMate Amplifier { get; }

        public string BrandName
        {
            get => m_brandName;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_brandName);
        }
        /// <summary>
        /// Same instance as m_way; its GlobalIndex is the first address argument of every client
        /// call.
        /// </summary>
        public ISpeakerable Channel { get; }
        public double Distance
        {
            get => m_distance;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_distance);
        }

        public FirmwareVersion FirmwareVersion
        {
            get => m_firmwareVersion;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_firmwareVersion);
        }

        /// <summary>
        /// Second address argument of every client call, and the key written as "Id" in the status
        /// registry.
        /// </summary>
        public uint Id { get; }

        public bool IsBlinking
        {
            get => m_isBlinking;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isBlinking);
        }

        public bool IsInitialized
        {
            get => m_isInitialized;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isInitialized);
        }

        public bool IsInitializing
        {
            get => m_isInitializing;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isInitializing);
        }

        public bool IsLost
        {
            get => m_isLost;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isLost);
        }

        public bool IsUpdating
        {
            get => m_isUpdating;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_isUpdating);
        }
        public ISpeakerMateModel Model { get; }

        public string ModelName
        {
            get => m_modelName;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_modelName);
        }

        public string Name
        {
            get => m_name;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_name);
        }

        public string Notes
        {
            get => m_notes;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_notes);
        }

        public Vector3 OrientationVector
        {
            get => m_orientationVector;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_orientationVector);
        }

        public uint Position
        {
            get => m_position;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_position);
        }

        /// <summary>
        /// Set once in the constructor; FromStatus supplies a hex form of Id when the stored status
        /// has no serial number.
        /// </summary>
        public string SerialNumber { get; }

        public string SpeakerPresetId { get; }

        public string SpeakerSerialNumber
        {
            get => m_speakerSerialNumber;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_speakerSerialNumber);
        }

        public double Temperature
        {
            get => m_temperature;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_temperature);
        }

        public double ExtAnalogInput
        {
            get => m_externalAnalogInput;
            private set
            {
                // ExtAnalogInputVoltage is computed from this value, so its change event is raised
                // only when the setter reports that the stored value changed.
                if (SetPropertyValueWithPropertyEvents(value, ref m_externalAnalogInput))
                    OnPropertyChanged(nameof(ExtAnalogInputVoltage));
            }
        }

        /// <summary>
        /// Example: the device reports 0.4, which is stored as 40, giving 2.5 * 40 / 100 = 1.0.
        /// </summary>
        public double ExtAnalogInputVoltage => m_externalAnalogInputFactor * ExtAnalogInput / 100;

        public double UpdateProgress
        {
            get => m_updateProgress;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_updateProgress);
        }

        public double VoltageCarrier
        {
            get => m_voltageCarrier;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_voltageCarrier);
        }

        public double VoltageMeasured
        {
            get => m_voltageMeasured;
            private set => SetPropertyValueWithPropertyEvents(value, ref m_voltageMeasured);
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Takes the identity values once; the readings start at their defaults and are filled by
        /// UpdateInfo, the Update methods or SetStatus.
        /// </summary>
        public SpeakerMate(FlexaRackAmplifier flexa, Way way, uint id, ISpeakerMateModel model, string serial, string speakerPresetId)
        {
            Amplifier = m_flexa = flexa;
            Channel = m_way = way;
            Id = id;
            Model = model;

            m_externalAnalogInputFactor = 2.5;
            m_brandName = string.Empty;
            m_modelName = string.Empty;
            m_firmwareVersion = FirmwareVersion.Empty;
            SpeakerPresetId = speakerPresetId;
            SerialNumber = serial;

            // Unsubscribed in DisposeManagedResources, so IsLost keeps following the amplifier
            // link for the lifetime of this object.
            flexa.LinkStateChanged += flexa_LinkStateChanged;

            m_blinkTimer = new Timer(OnBlinkTimerTick);
            m_disposeCancellationTokenSource = new CancellationTokenSource();

            // m_apiLost starts false, so the initial IsLost depends only on whether the amplifier
            // link is active.
            UpdateIsLost();
        }

        #endregion Constructor

        #region Event handling

        /// <summary>
        /// Re-evaluates IsLost whenever the amplifier link goes up or down.
        /// </summary>
        private void flexa_LinkStateChanged(object sender, LinkStateChangedEventArgs e)
        {
            UpdateIsLost();
        }

        /// <summary>
        /// Each caller owns the returned source and disposes it with using; cancellation comes from
        /// either the caller's token or disposal.
        /// </summary>
        private CancellationTokenSource linkWithDisposeToken(CancellationToken cancellationToken)
            => CancellationTokenSource.CreateLinkedTokenSource(m_disposeCancellationTokenSource.Token, cancellationToken);

        #endregion Event handling

        #region Methods

        /// <summary>
        /// Runs on a thread-pool thread when the 10-second window armed by Blink expires.
        /// </summary>
        private void OnBlinkTimerTick(object state)
        {
            IsBlinking = false;
        }

        /// <summary>
        /// Returns true only when the response exists, carries no top-level error and has no
        /// per-value error. Cancellation returns false without logging or touching the lost state,
        /// and other exceptions are logged and return false.
        /// </summary>
        private async Task<bool> setValue(SpeakerMateKeyId key, object value, CancellationToken cancellationToken)
        {
            try
            {
                using var tokenSource = linkWithDisposeToken(cancellationToken);

                // The false argument is passed unchanged to Write, while the read helpers pass
                // their blocking flag at the same position.
                var response = await m_flexa.GetSpeakerMateClient().Write(Channel.GlobalIndex, Id, false, key, value, tokenSource.Token);
                if (response is null || response.Error is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Set {key} failed due to {(response is null ? "null response" : response?.Error?.ToString())}");
                    HandleApiError(response?.Error);
                    return false;
                }

                // A response can succeed as a whole and still reject a single key, so each value's
                // own error is checked as well.
                var failed = response.Values.FirstOrDefault(x => x.Error is not null);
                if (failed is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Set {key} failed due to {failed?.Error?.ToString() ?? "unknown error"}");
                    HandleApiError(failed.Error);
                    return false;
                }

                if (LogManager.Allows(LogMessageType.NetworkTrace))
                    LogManager.WriteNetworkTrace(
                        $"{this.GetLogInfos()}: Set {key} succeed");

                HandleApiSucceeded();
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                ex.LogAsError(
                    $"{this.GetLogInfos()}: Set {key} failed");
                return false;
            }
        }

        /// <summary>
        /// Reads one key and converts it to TValue. If the response has no entry for the key, First
        /// throws, and if GetValue cannot convert, it throws; both land in the general catch, are
        /// logged and return (false, default).
        /// </summary>
        private async Task<(bool Success, TValue Value)> tryReadValue<TValue>(SpeakerMateKeyId key, bool blocking, CancellationToken cancellationToken)
        {
            try
            {
                using var tokenSource = linkWithDisposeToken(cancellationToken);

                var response = await m_flexa.GetSpeakerMateClient().Read(Channel.GlobalIndex, Id, blocking, tokenSource.Token, key);
                if (response is null || response.Error is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't read value {key} due to {(response is null ? "null response" : response?.Error?.ToString())}");
                    HandleApiError(response?.Error);
                    return (false, default);
                }

                // The lookup is by key, so the helper does not depend on the order of values in
                // the response.
                var value = response.Values.First(x => x.Key == key);
                if (value.Error is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't read value {key} due to {value.Error}");
                    HandleApiError(value.Error);
                    return (false, default);
                }

                var result = value.GetValue<TValue>();

                if (LogManager.Allows(LogMessageType.NetworkTrace))
                    LogManager.WriteNetworkTrace(
                        $"{this.GetLogInfos()}: Read {key} succeed with value {result}");

                HandleApiSucceeded();

                return (true, result);
            }
            catch (OperationCanceledException)
            {
                return (false, default);
            }
            catch (Exception ex)
            {
                ex.LogAsError(
                    $"{this.GetLogInfos()}: Can't read value {key} due to exception");
                return (false, default);
            }
        }

        /// <summary>
        /// On a top-level failure or an exception, Values is default (null). When only some keys
        /// fail, it returns false but still hands back the full list, and it reports each failing
        /// value to HandleApiError separately.
        /// </summary>
        private async Task<(bool Success, List<ReadResponseValue> Values)> tryReadValues(bool blocking, CancellationToken cancellationToken, params SpeakerMateKeyId[] keys)
        {
            try
            {
                using var tokenSource = linkWithDisposeToken(cancellationToken);

                var response = await m_flexa.GetSpeakerMateClient().Read(Channel.GlobalIndex, Id, blocking, tokenSource.Token, keys);
                if (response is null || response.Error is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't read values '{string.Join(',', keys)}' due to {(response is null ? "null response" : response?.Error?.ToString())}");
                    HandleApiError(response?.Error);
                    return (false, default);
                }

                if (response.Values.Any(x => x.Error is not null))
                {
                    // Logs every requested key with its error, or "OK" for keys that succeeded,
                    // one per line.
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't read values {string.Join('\n', response.Values.Select(x => $"{x.Key} -> {x.Error?.ToString() ?? "OK"}"))}");
                    foreach (var i in response.Values.Where(x => x.Error is not null))
                        HandleApiError(i.Error);

                    return (false, response.Values);
                }

                if (LogManager.Allows(LogMessageType.NetworkTrace))
                    LogManager.WriteNetworkTrace(
                        $"{this.GetLogInfos()}: Read '{string.Join(',', keys)}' succeed with value {string.Join('\n', response.Values.Select(x => $"{x.Key} -> {x.Value}"))}");

                HandleApiSucceeded();

                return (true, response.Values);
            }
            catch (OperationCanceledException)
            {
                return (false, default);
            }
            catch (Exception ex)
            {
                ex.LogAsError(
                    $"{this.GetLogInfos()}: Can't read values '{string.Join(',', keys)}' due to exception");
                return (false, default);
            }
        }

        /// <summary>
        /// Sends the final update command with the image size and CRC, trying up to three times.
        /// Example: the first failure leaves triesLeft at 2 and logs "2 tries left", the second
        /// logs "1 tries left", and the third brings it to 0 without a log and ends the loop. A
        /// cancelled token also stops the retries after the current attempt.
        /// </summary>
        internal async Task<bool> FinalizeFirmwareUpdate(int fwSize, uint fwCRC, CancellationToken cancellationToken = default)
        {
            using var tokenSource = linkWithDisposeToken(cancellationToken);

            var triesLeft = 3;
            SpeakerMateResponse response;
            do
            {
                response = await m_flexa.GetSpeakerMateClient().UpdateFirmware(Channel.GlobalIndex, Id, (uint)fwSize, fwCRC, tokenSource.Token);
                if (response is not null && response.Error is null)
                    break;

                if (--triesLeft > 0)
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't update firmware due to {(response is null ? "null response" : response?.Error?.ToString())} {triesLeft} tries left");
            }
            while (triesLeft > 0 && !tokenSource.IsCancellationRequested);

            // Only the last response decides the outcome, so a failure on the final attempt clears
            // IsUpdating and reports the error.
            if (response is null || response.Error is not null)
            {
                LogManager.WriteError($"{this.GetLogInfos()}: Can't update firmware due to {(response is null ? "null response" : response?.Error?.ToString())}");
                OnUpdateFailed();
                HandleApiError(response?.Error);
                return false;
            }

            // After a successful update, the unit counts as uninitialized and lost until
            // reinitialization succeeds and a later successful call clears m_apiLost.
            IsInitialized = false;

            m_apiLost = true;
            UpdateIsLost();

            IsUpdating = false;

            // Starts the amplifier's reinitialization through StartNewCollective without awaiting
            // it, so true is returned before reinitialization finishes.
            Task.Factory.StartNewCollective(m_flexa.TryInitializeSpeakerMates, 5000);
            return true;
        }

        /// <summary>
        /// Clears IsUpdating but leaves UpdateProgress at its last value.
        /// </summary>
        internal void OnUpdateFailed()
        {
            IsUpdating = false;
        }

        /// <summary>
        /// Every progress report sets IsUpdating again; it is cleared by OnUpdateFailed or by a
        /// successful FinalizeFirmwareUpdate.
        /// </summary>
        internal void SetUpdateProgress(double progress)
        {
            IsUpdating = true;
            UpdateProgress = progress;
        }

        /// <summary>
        /// Applies values fetched by another caller and counts this as successful contact with the
        /// device, which clears m_apiLost.
        /// </summary>
        internal void UpdateInfo(
            double voltageMeasured,
            double voltageCarrier,
            string brandName,
            string modelName,
            uint position,
            double distance,
            FirmwareVersion fwVersion)
        {
            VoltageCarrier = voltageCarrier;
            VoltageMeasured = voltageMeasured;
            BrandName = brandName;
            ModelName = modelName;
            Position = position;
            Distance = distance;
            FirmwareVersion = fwVersion;

            HandleApiSucceeded();
        }

        /// <summary>
        /// The token is cancelled first so that pending calls abort; then the handler is detached
        /// and the timer disposed before the base cleanup.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_disposeCancellationTokenSource.Cancel();
            m_flexa.LinkStateChanged -= flexa_LinkStateChanged;
            m_blinkTimer.Dispose();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// A null error, as with a null response, changes nothing. Only NotFound marks the unit
        /// lost; the listed codes are left to the caller's log, and unknown codes add a warning.
        /// </summary>
        protected void HandleApiError(SpeakerMateError error)
        {
            if (error is null) return;

            switch (error.Code)
            {
                case SpeakerMateErrorCode.NotFound:
                    m_apiLost = true;
                    UpdateIsLost();
                    break;

                case SpeakerMateErrorCode.InvalidFormat:
                case SpeakerMateErrorCode.OutOfRange:
                case SpeakerMateErrorCode.IneligibleCommand:
                case SpeakerMateErrorCode.Busy:
                case SpeakerMateErrorCode.Timeout:
                case SpeakerMateErrorCode.MissingData:
                case SpeakerMateErrorCode.Internal:
                case SpeakerMateErrorCode.NotSupported:
                    break;

                default:
                    LogManager.WriteWarning($"{this.GetLogInfos()}: Unknown error code received '{error.Code}'");
                    break;
            }
        }

        /// <summary>
        /// Any successful exchange clears the API-lost flag, so one good call after a NotFound
        /// brings the unit back.
        /// </summary>
        protected void HandleApiSucceeded()
        {
            m_apiLost = false;
            UpdateIsLost();
        }

        /// <summary>
        /// Example: with the link active, a NotFound sets IsLost to true, and a later success sets
        /// it back to false. If the link is down, IsLost stays true regardless of the flag.
        /// </summary>
        protected void UpdateIsLost()
        {
            IsLost = m_apiLost || !m_flexa.IsLinkActive;
        }

        #endregion Methods

        #region Methods (Static)

        /// <summary>
        /// Rebuilds a SpeakerMate from saved status. Id and SpeakerPresetId are read directly from
        /// the registry. A missing Model falls back to "SPKM", and a model that the audio system's
        /// model manager does not know throws.
        /// </summary>
        public static SpeakerMate FromStatus(BaseStatus status, FlexaRackAmplifier amplifier, Way channel, StatusOperation operation = StatusOperation.SetPropertyFromStatus)
        {
            var id = (uint)status.Registry["Id"];

            if (!status.Registry.TryGetValue("Model", out string model))
                model = "SPKM"; // backward serialization compatibility

            var amManager = PIoC.Get<IAudioPluginHost>().AudioSystem.SpeakerMateModelManager;

            if (!amManager.TryGet(model, out var speakerMateModel))
            {
                throw new Exception($"Unknown SpeakerMate model '{model}'");
            }

            // When SerialNumber is absent, GetValueOrDefault gives null, and the hex string of Id
            // is used instead.
            var serialNumber = (string)status.Registry.GetValueOrDefault("SerialNumber") ?? id.ToHexString(); // backward serialization compatibility; create a fake one
            var presetId = (string)status.Registry["SpeakerPresetId"];

            var result = new SpeakerMate(amplifier, channel, id, speakerMateModel, serialNumber, presetId);
            // The constructor sets only the identity fields, so SetStatus fills in the remaining
            // properties from the same status.
            result.SetStatus(status, operation);

            return result;
        }

        #endregion Methods (Static)

        #region Async methods

        /// <summary>
        /// Turning on sets IsBlinking and arms a one-shot 10000 ms timer that clears it. Turning
        /// off clears it at once and stops the timer. Only OperationCanceledException is caught
        /// here.
        /// </summary>
        public async Task<bool> Blink(bool turnOn, CancellationToken cancellationToken = default)
        {
            try
            {
                using var tokenSource = linkWithDisposeToken(cancellationToken);

                var response = await m_flexa.GetSpeakerMateClient().Blink(Channel.GlobalIndex, Id, turnOn, cancellationToken: tokenSource.Token);
                if (response is null || response.Error is not null)
                {
                    LogManager.WriteError($"{this.GetLogInfos()}: Can't blink due to {(response is null ? "null response" : response?.Error?.ToString())}");
                    HandleApiError(response?.Error);
                    return false;
                }
                else
                {
                    // The object may have been disposed while the request was awaited, and calling
                    // Change on a disposed Timer throws ObjectDisposedException, so the method
                    // returns false instead.
                    if (IsDisposedOrDisposing())
                        return false;

                    if (turnOn)
                    {
                        IsBlinking = true;
                        // A period of Timeout.Infinite makes the callback fire only once; calling
                        // Blink(true) again restarts the 10-second window.
                        m_blinkTimer.Change(10000, Timeout.Infinite);
                    }
                    else
                    {
                        IsBlinking = false;
                        m_blinkTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }

                    HandleApiSucceeded();

                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        /// <summary>
        /// Executes a speaker diagnosis.
        /// </summary>
        /// <param name="tone1">The first tone generator to use.</param>
        /// <param name="tone2">The second tone generator to use.</param>
        public async Task<List<DiagnosisResult>> ExecuteDiagnosis(DiagnosisTone tone1, DiagnosisTone tone2 = default, CancellationToken cancellationToken = default)
        {
            // Returns null on any failure, including cancellation, rather than an empty list, so
            // callers must check for null.
            try
            {
                var input1 = new DiagnosticGeneratorParam
                {
                    Frequency = tone1.Frequency,
                    Gain = tone1.Gain
                };

                // tone2 defaults to null, in which case the diagnosis runs with the first
                // generator only.
                DiagnosticGeneratorParam input2 = tone2 == null ? null : new DiagnosticGeneratorParam
                {
                    Frequency = tone2.Frequency,
                    Gain = tone2.Gain
                };

                using var tokenSource = linkWithDisposeToken(cancellationToken);

                var response = await m_flexa.GetSpeakerMateClient().Diagnostic(Channel.GlobalIndex, Id, input1, input2, tokenSource.Token);
                if (response is null || response.Error is not null)
                {
                    LogManager.WriteError(
                        $"{this.GetLogInfos()}: Diagnosis failed due to {(response is null ? "null response" : response?.Error?.ToString())}");

                    HandleApiError(response?.Error);

                    return null;
                }

                HandleApiSucceeded();

                // The microphone and voltage magnitudes are converted from linear values to
                // decibels, and the phases and frequency are passed through unchanged.
                return response.Result.Select(x => new DiagnosisResult(x.Frequency, x.MagnitudeMic.LinearToDB(), x.PhaseMic, x.MagnitudeV.LinearToDB(), x.PhaseV)).ToList();
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                ex.LogAsError($"{this.GetLogInfos()}: Diagnosis failed due to");
                return null;
            }
        }

        /// <summary>
        /// The local Name changes only after the device confirms the write, so on failure the
        /// property keeps its previous value.
        /// </summary>
        public async Task<bool> SetName(string value, CancellationToken cancellationToken = default)
        {
            if (!await setValue(SpeakerMateKeyId.Name, value, cancellationToken))
                return false;
            Name = value;
            return true;

        }

        /// <summary>
        /// Same write-then-apply order as SetName, using the Note key.
        /// </summary>
        public async Task<bool> SetNotes(string value, CancellationToken cancellationToken = default)
        {
            if (!await setValue(SpeakerMateKeyId.Note, value, cancellationToken))
                return false;
            Notes = value;
            return true;
        }

        /// <summary>
        /// Same write-then-apply order as SetName, using the Position key.
        /// </summary>
        public async Task<bool> SetPosition(uint value, CancellationToken cancellationToken = default)
        {
            if (!await setValue(SpeakerMateKeyId.Position, value, cancellationToken))
                return false;
            Position = value;
            return true;
        }

        /// <summary>
        /// Reads orientation, temperature and external analog input in one non-blocking request.
        /// Nothing is applied unless all three keys succeed, and any exception in parsing, such as
        /// an orientation array shorter than three, is logged and returns false.
        /// </summary>
        public async Task<bool> UpdateMeters(CancellationToken cancellationToken = default)
        {
            try
            {
                var success = await tryReadValues(false,
                    cancellationToken,
                    SpeakerMateKeyId.OrientationVector,
                    SpeakerMateKeyId.Temperature,
                    SpeakerMateKeyId.ExternalAnalogInput);
                if (!success.Success)
                {
                    return false;
                }
                else
                {
                    var values = success.Values;

                    Temperature = values.GetValue<float>(SpeakerMateKeyId.Temperature);
                    // Scaled by 100 to match the value stored by UpdateExtAnalogInput; for
                    // example, 0.25 becomes 25.
                    ExtAnalogInput = values.GetValue<float>(SpeakerMateKeyId.ExternalAnalogInput) * 100f;
                    var orientation = values.GetValue<float[]>(SpeakerMateKeyId.OrientationVector);
                    OrientationVector = new Vector3(orientation[0], orientation[1], orientation[2]);
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.LogAsError(
                    $"{this.GetLogInfos()}: Exception while updating meters");
                return false;
            }
        }

        /// <summary>
        /// Uses a blocking read and rejects an orientation of fewer than three components before
        /// building the vector; any extra components are ignored.
        /// </summary>
        public async Task<bool> UpdateOrientation(CancellationToken cancellationToken = default)
        {
            var reading = await tryReadValue<float[]>(SpeakerMateKeyId.OrientationVector, true, cancellationToken);
            if (!reading.Success)
                return false;

            if (reading.Value.Length < 3)
            {
                LogManager.WriteError(
                    $"{this.GetLogInfos()}: Invalid orientation vector, 3 values required but received '{string.Join(' ', reading.Value)}'");
                return false;
            }

            OrientationVector = new Vector3(reading.Value[0], reading.Value[1], reading.Value[2]);

            return true;
        }

        /// <summary>
        /// Blocking single-key read; the float reading is stored as a double.
        /// </summary>
        public async Task<bool> UpdateTemperature(CancellationToken cancellationToken = default)
        {
            var t = await tryReadValue<float>(SpeakerMateKeyId.Temperature, true, cancellationToken);
            if (!t.Success)
                return false;

            Temperature = t.Value;

            return true;
        }

        /// <summary>
        /// Blocking single-key read, with the same ×100 scaling as UpdateMeters.
        /// </summary>
        public async Task<bool> UpdateExtAnalogInput(CancellationToken cancellationToken = default)
        {
            var ei = await tryReadValue<float>(SpeakerMateKeyId.ExternalAnalogInput, true, cancellationToken);
            if (!ei.Success)
                return false;

            ExtAnalogInput = ei.Value * 100f;

            return true;
        }

        #endregion Async methods

        #region IStatusAware Members

        /// <summary>
        /// Stores identity, descriptive data and the last readings under fixed keys that SetStatus
        /// and FromStatus read back. The orientation is saved as a three-element float array, and
        /// ExtAnalogInput and the lost or updating flags are not written.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.SetStatusFromProperty)
        {
            var status = new BaseStatus();

            status.Registry["Id"] = Id;
            status.Registry["Model"] = Model.UniqueId;
            status.Registry["SerialNumber"] = SerialNumber;
            status.Registry["BrandName"] = BrandName;
            status.Registry["ModelName"] = ModelName;
            status.Registry["SpeakerPresetId"] = SpeakerPresetId;
            status.Registry["OrientationVector"] = new[] { OrientationVector.X, OrientationVector.Y, OrientationVector.Z };
            status.Registry["Temperature"] = Temperature;
            status.Registry["Distance"] = Distance;
            status.Registry["Position"] = Position;
            status.Registry["FirmwareVersion"] = FirmwareVersion;
            status.Registry["Name"] = Name;
            status.Registry["Notes"] = Notes;
            status.Registry["SpeakerSerialNumber"] = SpeakerSerialNumber;
            status.Registry["VoltageCarrier"] = VoltageCarrier;
            status.Registry["VoltageMeasured"] = VoltageMeasured;

            return status;
        }

        /// <summary>
        /// Restores only the mutable properties, because Id, Model, SerialNumber and
        /// SpeakerPresetId are set by the constructor. The direct casts require each entry to hold
        /// the exact saved type, such as a double for Temperature and a uint for Position.
        /// </summary>
        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.SetPropertyFromStatus)
        {
            BrandName = (string)status.Registry["BrandName"];
            ModelName = (string)status.Registry["ModelName"];
            OrientationVector = new Vector3((float[])status.Registry["OrientationVector"]);
            Temperature = (double)status.Registry["Temperature"];
            Distance = (double)status.Registry["Distance"];
            Position = (uint)status.Registry["Position"];
            FirmwareVersion = (FirmwareVersion)status.Registry["FirmwareVersion"];
            Name = (string)status.Registry["Name"];
            Notes = (string)status.Registry["Notes"];
            SpeakerSerialNumber = (string)status.Registry["SpeakerSerialNumber"];

            // The voltages are read through RestoreProperty by name, unlike the direct indexer
            // reads above.
            status.RestoreProperty<double>(nameof(VoltageMeasured), d => VoltageMeasured = d);
            status.RestoreProperty<double>(nameof(VoltageCarrier), d => VoltageCarrier = d);
        }

        #endregion IStatusAware Members
    }
}
