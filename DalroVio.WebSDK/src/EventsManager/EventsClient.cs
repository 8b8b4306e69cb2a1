using System.Threading.Tasks;
using DalroVio.WebSDK.EventsManager.Models.Requests;
using DalroVio.WebSDK.Responses;

namespace DalroVio.WebSDK.EventsManager
{
    /// <summary>
    /// Client of the cloud events service, which mails the notified events to their recipients.
    /// </summary>
    public class EventsClient : BaseClient
    {
        private const string EVENTS_ENDPOINT = "https://events.example/api/";
        private const string EVENTS_NOTIFY_ENDPOINT = $"{EVENTS_ENDPOINT}events/notify";

        private static EventsClient? m_istance;

        public static EventsClient Istance => m_istance ??= new();

        private EventsClient()
        {
        }

        /// <summary>
        /// Posts the batch; true only when the service answers with code 0. A failed request
        /// (no connection, error status, unreadable answer) gives false, so the caller keeps the
        /// events for the next try.
        /// </summary>
        public async Task<bool> Notify(EventsNotifyRequest request)
        {
            var response = await TryPost<BaseResponse>(EVENTS_NOTIFY_ENDPOINT, request);

            return response != null && response.Code == 0;
        }
    }
}
