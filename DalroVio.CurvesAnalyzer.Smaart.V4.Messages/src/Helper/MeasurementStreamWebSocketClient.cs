/*
 * Keeps only the newest message from the measurement stream socket and decodes it on demand into
 * curve data. OnPayloadReceived copies each payload into a shared frame buffer under
 * m_frameLocker, overwriting any frame not yet read. ReadPendingMeasurement takes that frame once
 * and clears the pending flag. It then parses the root "data" array of per-bin arrays into
 * frequency, magnitude, phase and coherence lists. SendConfiguration asks the peer to include
 * magnitude, phase and coherence in its frames.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Helper;

using Diagnostics.Logging;
using Extensions;
using Models.Results;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

internal class MeasurementStreamWebSocketClient
    : AdvancedWebSocketClient
{
    #region Constructors

    public MeasurementStreamWebSocketClient()
        : base(
            CHUNK_SIZE
        )
    {
    }

    #endregion Constructors

    #region Constants

    /// <summary>
    /// 64 KiB receive chunks; larger frames are still assembled by the base loop.
    /// </summary>
    private const int CHUNK_SIZE = 1024 * 64;
    private const string CONFIGURATION_MESSAGE = "{\"action\":\"set\",\"properties\":[{\"includeMagnitude\":true},{\"includePhase\":true},{\"includeCoherence\":true}]}";
    private const string DATA_PROPERTY_NAME = "data";

    #endregion Constants

    #region Fields

    private readonly object m_frameLocker = new();
    /// <summary>
    /// Grows only when a frame is longer than any before it. m_frameLength marks the valid part.
    /// </summary>
    private byte[] m_frame = Array.Empty<byte>();
    private int m_frameLength;
    private bool m_hasFrame;
    /// <summary>
    /// Bin count of the last decoded frame, used as the list capacity so frames of steady size
    /// don't reallocate.
    /// </summary>
    private int m_lastBinsCount;

    #endregion Fields

    #region Methods

    /// <summary>
    /// Looks for the "data" key at depth 1, meaning a property of the root object, and ignores keys
    /// of the same name further down. Example: {"data":[[20,-3.5,12,0.9],[25,-3.1,10,0.95]]} gives
    /// frequencies [20,25], magnitudes [-3.5,-3.1], phases [12,10] and coherences [0.9,0.95].
    /// Returns null when the key or the array is missing or no bin is found.
    /// </summary>
    private GetCurveDataResult decodeMeasurement(
        ReadOnlySpan<byte> frame
    )
    {
        var reader = new Utf8JsonReader(
            frame
        );

        var dataFound = false;
        
        while (reader.Read())
        {
            if (reader.TokenType != JsonTokenType.PropertyName)
                continue;

            if (reader.CurrentDepth != 1)
                continue;

            if (!reader.ValueTextEquals(DATA_PROPERTY_NAME))
                continue;

            dataFound = true;

            break;
        }
        
        // didn't found data property as root level
        if (!dataFound)
            return null;

        // skip data property name
        if (!reader.Read())
            return null;
        
        // json data must start with an array
        if (reader.TokenType != JsonTokenType.StartArray)
            return null;

        var frequencyList = new List<float>(
            m_lastBinsCount
        );

        var magnitudeList = new List<float>(
            m_lastBinsCount
        );

        var phaseList = new List<float>(
            m_lastBinsCount
        );

        var coherenceList = new List<float>(
            m_lastBinsCount
        );

        // the data array must contains arrays {f, m, p, c}
        while (
            reader.Read() &&
            reader.TokenType == JsonTokenType.StartArray
        )
        {
            var index = 0;

            while (
                reader.Read() &&
                reader.TokenType != JsonTokenType.EndArray
            )
            {
                // Non-numeric entries such as null become NaN, so the bin keeps its position.
                var value = reader.TokenType == JsonTokenType.Number
                    ? reader.GetSingle()
                    : Single.NaN;

                // Entries after the fourth are read but dropped. A bin with fewer than four values
                // leaves the later lists shorter than frequencyList.
                switch (index)
                {
                    // f
                    case 0:
                        frequencyList.Add(value);
                        break;
                    // m
                    case 1:
                        magnitudeList.Add(value);
                        break;
                    // p
                    case 2:
                        phaseList.Add(value);
                        break;
                    // c
                    case 3:
                        coherenceList.Add(value);
                        break;
                }

                index++;
            }
        }

        // Updated even for an empty result, so the next frame starts with zero capacity.
        m_lastBinsCount = frequencyList.Count;

        if (frequencyList.Count == 0)
            return null;

        return new GetCurveDataResult(
            frequencyList,
            magnitudeList,
            phaseList,
            coherenceList
        );
    }

    /// <summary>
    /// The base call raises BytesReceived first. The frame is then copied because the receive loop
    /// reuses payload for the next message.
    /// </summary>
    protected override void OnPayloadReceived(byte[] payload, int count)
    {
        base.OnPayloadReceived(payload, count);
        
        lock (m_frameLocker)
        {
            if (m_frame.Length < count)
            {
                m_frame = new byte[count];
            }

            Buffer.BlockCopy(
                src: payload,
                dst: m_frame,
                srcOffset: 0,
                dstOffset: 0,
                count: count
            );

            m_frameLength = count;
            m_hasFrame = true;
        }
    }

    /// <summary>
    /// Discards the waiting frame, so the next read only sees data received after this call.
    /// </summary>
    public void DropPendingFrame()
    {
        lock (m_frameLocker)
        {
            m_hasFrame = false;
        }
    }

    /// <summary>
    /// Sends the fixed configuration as one text message. Returns false when not connected or when
    /// the send fails.
    /// </summary>
    public bool SendConfiguration()
    {
        return this.SendBytes(
            System.Text.Encoding.UTF8.GetBytes(
                CONFIGURATION_MESSAGE
            ),
            System.Net.WebSockets.WebSocketMessageType.Text,
            System.Net.WebSockets.WebSocketMessageFlags.EndOfMessage
        );
    }

    /// <summary>
    /// Returns null when nothing new has arrived since the last read or drop. The flag is cleared
    /// before decoding, so a frame that fails to parse is logged once and not retried. Decoding
    /// runs under the lock, so incoming frames wait until it finishes.
    /// </summary>
    public GetCurveDataResult ReadPendingMeasurement()
    {
        lock (m_frameLocker)
        {
            if (!m_hasFrame)
                return null;

            m_hasFrame = false;

            try
            {
                return decodeMeasurement(
                    frame: new ReadOnlySpan<byte>(
                        m_frame,
                        0,
                        m_frameLength
                    )
                );
            }
            catch (Exception ex) when (ex is JsonException or FormatException)
            {
                ex.GetLogMessage($"Can't decode the measurement frame received from '{ConnectedEndpoint}'")
                    .WriteWarning();
                
                return null;
            }
        }
    }
    #endregion Methods
}
