/*
 * Runs request/response commands over a JSON websocket, matching replies to requests by sequence
 * number. SendCommand registers a waiting item under the request's sequence number before sending,
 * then blocks on the item's event. OnJsonReceived finds the item by the reply's "sequenceNumber",
 * stores its "response" token and signals the event. On disconnect, every pending waiter is
 * released so it returns default instead of blocking. Requests are serialized with camelCase
 * property names and null values omitted.
 */
using static DalroVio.CurvesAnalyzer.Smaart.V4.AdvancedWebSocketClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using DalroVio.Collections.Threading;
using DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;
using DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System;
using System.Text;
using System.Threading;

namespace DalroVio.CurvesAnalyzer.Smaart.V4.Helper
{
    public class SapiWebSocketClient : Json
    {
        #region Attributes

        /// <summary>
        /// Passed to the base client as the chunk size, 16384 bytes.
        /// </summary>
        private const int COMMAND_CHUNK_SIZE = 1024 * 16; // Send commands by chunk of 16KB
        /// <summary>
        /// Shared between the sending thread, which adds and removes entries, and the receiving
        /// thread, which fills in responses.
        /// </summary>
        private readonly ThreadSafeDictionary<int, WaitingItem> m_waitingCommands;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to true in the constructor. When false, messages without a sequence number are
        /// silently ignored.
        /// </summary>
        internal bool LogMessagesWithoutSequenceNumber { get; set; }

        #endregion

        #region Constructor

        public SapiWebSocketClient()
            : base(COMMAND_CHUNK_SIZE, Encoding.UTF8, new JsonSerializerSettings()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                NullValueHandling = NullValueHandling.Ignore,
            })
        {
            LogMessagesWithoutSequenceNumber = true;

            m_waitingCommands = new ThreadSafeDictionary<int, WaitingItem>();
        }
        #endregion

        #region Methods

        protected override void OnDisconnected()
        {
            // The write lock keeps the set of waiters fixed while each is signalled. Released
            // callers find Response still null and return default.
            using (WriteLockToken token = m_waitingCommands.Lock.CreateWriteToken())
            {
                token.Acquire();
                foreach (WaitingItem item in m_waitingCommands.Values)
                {
                    item.Waiter.Set();
                }
            }

            base.OnDisconnected();
        }

        protected override void OnJsonReceived(JObject obj)
        {
            base.OnJsonReceived(obj);

            if (obj.TryGetValue("sequenceNumber", out JToken tknSequence))
            {
                // Response is assigned before Set, so the woken caller in SendCommand reads it.
                int sequence = tknSequence.ToObject<int>();
                if (m_waitingCommands.TryGetValue(sequence, out WaitingItem item))
                {
                    item.Response = obj["response"];
                    item.Waiter.Set();
                }
                else
                {
                    // A reply that arrives after its caller timed out and removed the entry ends
                    // up here.
                    LogManager.WriteTrace($"No request found for response {sequence}");
                }
            }
            else
            {
                if (LogMessagesWithoutSequenceNumber)
                {
                    LogManager.WriteNetworkTrace($"No sequence number found for response {obj.ToString(Formatting.None)}");
                }
            }
        }
        public TResponse SendCommand<TResponse>(BaseRequest request)
        {
            // A timeout of -1 makes WaitOne wait indefinitely.
            return SendCommand<TResponse>(request, -1);
        }
        public TResponse SendCommand<TResponse>(BaseRequest request, int timeout)
        {
            WebSocketRequest socketRequest = new WebSocketRequest(request);
            WaitingItem waitingItem = new WaitingItem(socketRequest);
            // The item is registered before sending, so a reply that arrives immediately still
            // finds it.
            m_waitingCommands.Add(socketRequest.SequenceNumber, waitingItem);

            try
            {
                // Send command synchronously
                if (!base.SendJson(socketRequest))
                {
                    LogManager.WriteError($"Error while sending command  {socketRequest.SequenceNumber} {socketRequest.Action} {JsonConvert.SerializeObject(socketRequest.Target)} to websocket '{ConnectedEndpoint}'");
                    // Signalling here lets WaitOne return at once. Response stays null, so the
                    // caller gets default.
                    waitingItem.Waiter.Set();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage($"Exception while sending command  {socketRequest.SequenceNumber} {socketRequest.Action} {JsonConvert.SerializeObject(socketRequest.Target)} to websocket '{ConnectedEndpoint}':"));
                waitingItem.Waiter.Set();
            }

            // Wait for response
            waitingItem.Waiter.WaitOne(timeout);

            // Check response
            m_waitingCommands.Remove(socketRequest.SequenceNumber);

            // Response is null after a timeout, a send failure or a disconnect, and each of these
            // yields default.
            JToken response = waitingItem.Response;
            if (response == null)
            {
                return default(TResponse);
            }

            // A reply carrying an "error" field is logged and turned into default; otherwise the
            // token is deserialized into TResponse.
            string error = response.Value<string>("error");
            if (error != null)
            {
                LogManager.WriteError($"Error received for command {socketRequest.SequenceNumber} {socketRequest.Action} {JsonConvert.SerializeObject(socketRequest.Target)} from websocket '{ConnectedEndpoint}': '{error}'");
                return default(TResponse);
            }

            return response.ToObject<TResponse>();
        }

        #endregion

        #region Classes

        /// <summary>
        /// The ManualResetEvent starts unsignalled. Once set, it stays set.
        /// </summary>
        protected class WaitingItem
        {
            public WebSocketRequest Request { get; }
            public JToken Response { get; set; }
            public ManualResetEvent Waiter { get; }

            public WaitingItem(WebSocketRequest request)
            {
                Request = request;
                Waiter = new ManualResetEvent(false);
            }
        }

        #endregion
    }
}
