/*
 * Keeps one measurement stream socket per curve. The socket is opened on demand by GetCurveData
 * and closed when no further call arrives within ten seconds. GetCurveData first tries a URL built
 * from the curve name. If that fails, it asks the analyzer for the stream endpoint and connects
 * there instead. After a fresh connection it sends the configuration, then re-arms the one-shot
 * timer and returns whatever measurement is pending. The timer callback disconnects and drops the
 * pending frame, so the next call reconnects from scratch.
 */
using DalroVio.CurvesAnalyzer.Models.Results;
using DalroVio.CurvesAnalyzer.Smaart.V4.Analyzers;
using DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using System;
using System.Threading;
using System.Web;
using static DalroVio.CurvesAnalyzer.Smaart.V4.Helper.MeasurementStreamWebSocketClient;
using WebSocketState = System.Net.WebSockets.WebSocketState;

namespace DalroVio.CurvesAnalyzer.Smaart.V4.Helper
{
    internal class MeasurementWebSocketHandler : BaseImplementations.DisposableBase
    {
        private const int DISCONNECTION_TIMEOUT_S = 10;

        #region Attributes

        private readonly MeasurementStreamWebSocketClient m_webSocket;
        private readonly Timer m_websocketAutoCloseTimer;

        #endregion

        #region Properties

        protected BaseSapiV4CurvesAnalyzer Analyzer { get; }

        public CurveInfos Curve { get; }

        #endregion

        #region Constructor

        public MeasurementWebSocketHandler(CurveInfos curveInfos, BaseSapiV4CurvesAnalyzer analyzer)
        {
            Analyzer = analyzer;
            Curve = curveInfos;

            // This constructor overload leaves the timer with an infinite due time, so it never
            // fires until GetCurveData calls Change.
            m_websocketAutoCloseTimer = new Timer(OnWebSocketAutoCloseTimeout);
            m_webSocket = new MeasurementStreamWebSocketClient();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on a thread-pool thread when the deadline set in GetCurveData passes without
        /// another call re-arming it.
        /// </summary>
        private void OnWebSocketAutoCloseTimeout(object state)
        {
            LogManager.WriteWarning($"No update requested in {DISCONNECTION_TIMEOUT_S}s disconnecting the websocket.");
            m_webSocket.Disconnect();
            m_webSocket.DropPendingFrame();
        }

        protected override void DisposeManagedResources()
        {
            m_webSocket.Dispose();
            m_websocketAutoCloseTimer.Dispose();

            base.DisposeManagedResources();
        }

        public GetCurveDataResult GetCurveData()
        {
            // Every failure path in this method returns null, starting with an analyzer that is
            // not connected to a SmaartEndpoint.
            if (!(Analyzer.ConnectedEndpoint is SmaartEndpoint remoteEP))
            {
                return null;
            }

            if (m_webSocket.State != WebSocketState.Open)
            {
                // The curve name is URL-encoded, so a name like "Main L" becomes "Main+L" in the
                // path.
                if (!m_webSocket.Connect($"ws://{remoteEP.RemoteEndPoint}/api/v4/measurements/{HttpUtility.UrlEncode(Curve.Name)}", remoteEP.LocalEndPoint.Address))
                {
                    GetMeasurementInfoResponse responseInfo = Analyzer.GetMeasurementInfos(Curve);
                    if (responseInfo == null || responseInfo.StreamEndpoint == null)
                    {
                        return null;
                    }

                    if (!m_webSocket.Connect($"ws://{remoteEP.RemoteEndPoint}/{responseInfo.StreamEndpoint}", remoteEP.LocalEndPoint.Address))
                    {
                        return null;
                    }
                }

                // The configuration is only sent after a new connection; an already open socket
                // skips straight to the read.
                if (!m_webSocket.SendConfiguration())
                {
                    return null;
                }
            }

            // A due time of ten seconds with an infinite period makes this a one-shot timer. Each
            // call pushes the deadline back, so the socket stays open as long as calls keep
            // arriving within ten seconds.
            m_websocketAutoCloseTimer.Change(TimeSpan.FromSeconds(DISCONNECTION_TIMEOUT_S), Timeout.InfiniteTimeSpan);

            return m_webSocket.ReadPendingMeasurement();
        }

        #endregion
    }
}
