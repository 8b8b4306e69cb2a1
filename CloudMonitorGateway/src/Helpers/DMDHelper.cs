using System;
using System.Net.Http;
using System.Threading.Tasks;
using CloudMonitorGateway.Model.Http.Responses;
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Network;

namespace CloudMonitorGateway.Helpers
{
    /// <summary>
    /// Asks a host's DMD server for its project and role. The DMD server's API is not given by the
    /// sources: its routes are named after these methods ("dmd/projectid", "dmd/ismaster") and
    /// answer a BaseHttpDMDResponse with the value in Result.
    /// </summary>
    public static class DMDHelper
    {
        private static readonly HttpClient m_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private static async Task<BaseHttpDMDResponse<T>> get<T>(string host, string route)
        {
            try
            {
                using var response = await m_client.GetAsync($"http://{host}/dmd/{route}");
                if (!response.IsSuccessStatusCode)
                    return null;
                return JsonConvert.DeserializeObject<BaseHttpDMDResponse<T>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException)
            {
                LogManager.WriteTrace(e.GetLogMessage($"DMD server on {host} not reached"));
                return null;
            }
        }

        /// <summary>
        /// Guid.Empty when the host has no DMD project or its server cannot be reached.
        /// </summary>
        public static async Task<Guid> GetDMDProjectId(string host)
        {
            return (await get<Guid>(host, "projectid"))?.Result ?? Guid.Empty;
        }

        /// <summary>
        /// Null when the entity's DMD server did not answer.
        /// </summary>
        public static async Task<Guid?> GetDMDProjectId(RemoteEntity entity)
        {
            return (await get<Guid>(entity.CommunicationAddress.ToString(), "projectid"))?.Result;
        }

        public static async Task<bool> IsServerDMDMaster(string host)
        {
            return (await get<bool>(host, "ismaster"))?.Result ?? false;
        }
    }
}
