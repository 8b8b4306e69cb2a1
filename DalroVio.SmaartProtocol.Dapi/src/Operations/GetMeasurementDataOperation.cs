/*
 * Extends the measurement info reply with a timestamp, the DapiIDMea-independent DapiIDXfer fields
 * and the curve data buffers, gathering the buffers into a read-only map keyed by data type. The
 * base constructor runs first, so MeasurementId and IsValid come from the info parse before any of
 * this code runs.
 */
using DalroVio.Extensions;
using DalroVio.SmaartProtocol.Commands;
using DalroVio.SmaartProtocol.Dapi.Enums;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Interfaces;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;

namespace DalroVio.SmaartProtocol.Dapi.Operations;

/// <summary>
/// Dapi measurement data operation result
/// </summary>
public class GetMeasurementDataOperation : GetMeasurementInfoOperation
{
    public long Timestamp { get; private set; }

    public float? Invalid { get; private set; }

    public API_RESOLUTION? Resolution { get; private set; }

    public IReadOnlyDictionary<API_DATA_TYPE, IReadOnlyList<float>> Data { get; private set; } = null!;

    /// <inheritdoc/>
    public GetMeasurementDataOperation(SAPI_MESSAGE message, bool isValid, BaseSmaartCommand command) : base(message, isValid, command)
    {
        if (!IsValid)
        {
            return;
        }

        // Timestamp is required for every measurement id.
        if (!ParmetersDictionary.TryGetValue("Timestamp", out long timestamp))
        {
            IsValid = false;
            return;
        }
        Timestamp = timestamp;

        // Invalid and Resolution are required only for DapiIDXfer and stay null for the other ids.
        if (MeasurementId == DAPI_MEAS_ID.DapiIDXfer)
        {
            if (!ParmetersDictionary.TryGetValue("Invalid", out float invalid) ||
                !ParmetersDictionary.TryGetValue("Resolution", out int resolution))
            {
                IsValid = false;
                return;
            }
            Invalid = invalid;
            Resolution = (API_RESOLUTION)resolution;
        }

        if (this.Message?.DataBlock == null)
        {
            this.IsValid = false;
            return;
        }

        var dataMap = new Dictionary<API_DATA_TYPE, IReadOnlyList<float>>();
        // Each buffer is keyed by its data type, and a single buffer with null data invalidates
        // the whole operation.
        foreach (var buffer in this.Message.DataBlock.Buffers)
        {
            if (buffer.Data == null)
            {
                this.IsValid = false;
                return;
            }

            var type = (API_DATA_TYPE)buffer.DataType;
            dataMap.AddIfNotExist(type, buffer.Data.AsReadOnly());
        }
        // Data is assigned only when every step succeeded, so on any failure it stays null, which
        // GetCurveData checks before reading it.
        Data = dataMap.AsReadOnly();
    }
}
