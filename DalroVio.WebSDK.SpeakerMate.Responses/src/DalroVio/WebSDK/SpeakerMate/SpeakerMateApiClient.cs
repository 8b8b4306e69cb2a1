using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Requests;
using DalroVio.WebSDK.SpeakerMate.Responses;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate;

/// <summary>
///     Client of the SpeakerMate service of an amplifier: every call is a JSON POST to
///     <c>{baseUrl}/speakermate/{service}</c> and the JSON reply is read into the matching response
///     type. The routes and the request fields are named after the client's methods (the sources do
///     not give them); the reply fields are those of the response types.
/// </summary>
public sealed class SpeakerMateApiClient
{
    private readonly HttpClient m_httpClient;
    private readonly string m_baseUrl;
    private readonly int m_numberOfChannels;
    private double m_carrierVoltage;

    /// <param name="numberOfChannels">Channels of the amplifier, all searched by a discovery.</param>
    /// <param name="baseUrl">The amplifier's address, e.g. <c>http://192.0.2.1</c>.</param>
    /// <param name="localAddress">Local interface to send from; null lets the system choose.</param>
    public SpeakerMateApiClient(int numberOfChannels, string baseUrl, IPAddress localAddress)
    {
        m_numberOfChannels = numberOfChannels;
        m_baseUrl = baseUrl.TrimEnd('/');

        var handler = new SocketsHttpHandler();
        if (localAddress != null)
        {
            handler.ConnectCallback = async (context, cancellationToken) =>
            {
                var socket = new Socket(localAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Bind(new IPEndPoint(localAddress, 0));
                    await socket.ConnectAsync(context.DnsEndPoint, cancellationToken);
                    return new NetworkStream(socket, true);
                }
                catch
                {
                    socket.Dispose();
                    throw;
                }
            };
        }

        m_httpClient = new HttpClient(handler);
    }

    /// <summary>
    ///     Sets the carrier voltage (peak) that discoveries drive the line with.
    /// </summary>
    public void ConfigureCarrierVoltage(double carrierVoltage) => m_carrierVoltage = carrierVoltage;

    public Task<DiscoveryResponse> Discovery(CancellationToken cancellationToken = default) =>
        post<DiscoveryResponse>("discovery", new
        {
            channels = Enumerable.Range(0, m_numberOfChannels).ToArray(),
            voltageCarrier = m_carrierVoltage
        }, cancellationToken);

    public Task<ReadResponse> Read(int channel, uint id, bool blocking, CancellationToken cancellationToken, params SpeakerMateKeyId[] keys) =>
        post<ReadResponse>("read", new { ch = channel, id, blocking, keys }, cancellationToken);

    public Task<WriteResponse> Write(int channel, uint id, bool blocking, SpeakerMateKeyId key, object value, CancellationToken cancellationToken = default) =>
        post<WriteResponse>("write", new { ch = channel, id, blocking, values = new[] { new { key, value } } }, cancellationToken);

    public Task<SpeakerMateResponse> Blink(int channel, uint id, bool turnOn, CancellationToken cancellationToken = default) =>
        post<SpeakerMateResponse>("blink", new { ch = channel, id, on = turnOn }, cancellationToken);

    public Task<DiagnosticResponse> Diagnostic(int channel, uint id, DiagnosticGeneratorParam generator1, DiagnosticGeneratorParam generator2, CancellationToken cancellationToken = default) =>
        post<DiagnosticResponse>("diagnostic", new
        {
            ch = channel,
            id,
            generators = generator2 == null ? new[] { generator1 } : new[] { generator1, generator2 }
        }, cancellationToken);

    /// <summary>
    ///     Sends one chunk of a firmware to every SpeakerMate of a channel (broadcast).
    /// </summary>
    public Task<SpeakerMateResponse> UploadFirmware(int channel, uint startByte, byte[] chunk, uint crc, CancellationToken ct = default) =>
        post<SpeakerMateResponse>("fwupload", new { ch = channel, start = startByte, data = Convert.ToBase64String(chunk), crc }, ct);

    /// <summary>
    ///     Asks one SpeakerMate to check the uploaded firmware (size and CRC) and install it.
    /// </summary>
    public Task<SpeakerMateResponse> UpdateFirmware(int channel, uint id, uint size, uint crc, CancellationToken cancellationToken = default) =>
        post<SpeakerMateResponse>("fwupdate", new { ch = channel, id, size, crc }, cancellationToken);

    private async Task<TResponse> post<TResponse>(string service, object request, CancellationToken cancellationToken)
        where TResponse : SpeakerMateResponse
    {
        using var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
        using var response = await m_httpClient.PostAsync($"{m_baseUrl}/speakermate/{service}", content, cancellationToken);
        var body = await response.Content.ReadAsStringAsync(cancellationToken);
        if (string.IsNullOrWhiteSpace(body))
            return null;

        return JsonConvert.DeserializeObject<TResponse>(body);
    }
}
