/*
 * Turns the JSON body of an HTTP response into a T taken from its top-level Result property. A
 * null response, a non-success status or a body that can't be parsed all give default(T), and only
 * parse errors are logged as warnings.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows.InstallSys.Commands
{
    public static partial class InstallationSystemCommandsHelper
    {
        public static class BaseResponse
        {
            private static bool tryGetResultFromResponse<T>(string response, out T result)
            {
                result = default(T);
                try
                {
                    dynamic json = JsonConvert.DeserializeObject(response);
                    // An empty body or the literal null deserializes to null, which gives false
                    // without a warning.
                    if (json == null) return false;
                    // If Result is missing, or a non-object body has no Result member, this throws
                    // before result is set, and the catch below turns that into false.
                    result = ((JToken)json.Result).ToObject<T>();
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
