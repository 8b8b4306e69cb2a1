/*
 * Reads a successful HTTP response body as a protobuf stream and deserializes it into T, giving
 * default(T) for a null response or a non-success status.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ProtoBuf;

namespace DalroVio.Audio.Windows.InstallSys.Commands
{
    public static partial class InstallationSystemCommandsHelper
    {
        public static class Protobuf
        {
            public static async Task<T> FromResponse<T>(HttpResponseMessage response)
            {
                if (response == null) return default(T);
                if (!response.IsSuccessStatusCode) return default(T);
                // The using disposes the content stream once deserialization finishes; exceptions
                // from Deserialize aren't caught here.
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    return Serializer.Deserialize<T>(stream);
                }
            }
        }
    }
}
