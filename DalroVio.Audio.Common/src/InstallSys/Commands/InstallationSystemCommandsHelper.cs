using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Communication;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.WebSDK.OAuth;

namespace DalroVio.Audio.Common.InstallSys.Commands
{
    /// <summary>
    /// HTTP requests to one installation-system device (amplifier or server), addressed by its
    /// communication address and its installation-system server port (80 when it has none). Every
    /// request carries the session id, the open project's id and the cloud sign-in token; a device
    /// that does not answer, or answers with an error, gives the result of a null response.
    /// </summary>
    public static partial class InstallationSystemCommandsHelper
    {
        private const string INSTALLATION_CLIENT_ID_HEADER_KEY = "Installation-Client-Id";
        private const string INSTALLATION_ID_HEADER_KEY = "Installation-Project-Id";

        public static async Task<T> Get<T>(IProvideCommunicationAddress device, string partialUrl, Func<HttpResponseMessage, Task<T>> getResult)
        {
            return await sendCommand(device,
                (baseUrl, client) => client.GetAsync(baseUrl + partialUrl),
                getResult);
        }

        private static async Task<T> sendCommand<T>(IProvideCommunicationAddress device, Func<string, HttpClient, Task<HttpResponseMessage>> action, Func<HttpResponseMessage, Task<T>> getResult)
        {
            if (device == null)
            {
                return await getResult(null);
            }

            uint port = device is IProvideInstSysServerPort instSysDevice ? instSysDevice.InstSysServerPort : 80;
            return await sendCommand(device.CommunicationAddress, port, action, getResult);
        }

        private static async Task<T> sendCommand<T>(CommunicationAddress address, uint port, Func<string, HttpClient, Task<HttpResponseMessage>> action, Func<HttpResponseMessage, Task<T>> getResult)
        {
            try
            {
                if (address == null || address == CommunicationAddress.Empty)
                {
                    return await getResult(null);
                }

                using (var client = new HttpClient())
                {
                    var deviceUrl = "http://" + address + ":" + port;
                    client.DefaultRequestHeaders.Add(INSTALLATION_CLIENT_ID_HEADER_KEY, Caliburn.Micro.IoC.Get<IProvideSessionId>().SessionId.ToString());
                    client.DefaultRequestHeaders.Add(INSTALLATION_ID_HEADER_KEY, Caliburn.Micro.IoC.Get<IProvideProjectInfos>().ProjectId.ToString());
                    client.DefaultRequestHeaders.Authorization = System.Net.Http.Headers.AuthenticationHeaderValue.Parse("Bearer " + GarsalinIdentityTokenManager.Istance.Token);
                    var response = await action(deviceUrl, client);
                    return await getResult(response);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteError(e.GetLogMessage("Exception on InstallationSystemCommandsHelper"));
                return await getResult(null);
            }
        }

        /// <summary>
        /// Whether an amplifier takes its configuration from the server; null when it does not say.
        /// </summary>
        public static async Task<bool?> GetAmplifierDeployMode(IProvideCommunicationAddress device)
        {
            return await Get<bool?>(device, "/config/deploymode", BaseResponse.FromResponse<bool?>);
        }

        /// <summary>
        /// The id of the project deployed on the device; null when it does not say.
        /// </summary>
        public static async Task<Guid?> GetDeployedProjectId(IProvideCommunicationAddress device)
        {
            return await Get<Guid?>(device, "/config/projectid", BaseResponse.FromResponse<Guid?>);
        }

        private static async Task<string> getViewsVersion(IProvideCommunicationAddress device, string type)
        {
            return await Get<string>(device, "/iv/views/" + type + "/version", BaseResponse.FromResponse<string>);
        }

        public static async Task<string> GetWallMountViewsVersion(IProvideCommunicationAddress device)
        {
            return await getViewsVersion(device, "wm");
        }

        public static async Task<string> GetAppViewsVersion(IProvideCommunicationAddress device)
        {
            return await getViewsVersion(device, "app");
        }

        public static async Task<string> GetWebViewsVersion(IProvideCommunicationAddress device)
        {
            return await getViewsVersion(device, "web");
        }

        /// <summary>
        /// The devices answer a JSON object whose "Result" member holds the value.
        /// </summary>
        public static class BaseResponse
        {
            private static bool tryGetResultFromResponse<T>(string response, out T result)
            {
                result = default(T);
                try
                {
                    var json = JsonConvert.DeserializeObject<JObject>(response);
                    if (json == null) return false;
                    var token = json["Result"];
                    if (token == null) return false;
                    result = token.ToObject<T>();
                    return true;
                }
                catch (Exception e)
                {
                    LogManager.WriteWarning(e.GetLogMessage("can't parse response"));
                }
                return false;
            }

            public static async Task<T> FromResponse<T>(HttpResponseMessage response)
            {
                if (response == null) return default(T);
                if (!response.IsSuccessStatusCode) return default(T);
                return tryGetResultFromResponse(await response.Content.ReadAsStringAsync(),
                    out T result) ? result : default(T);
            }
        }
    }
}
