/*
 * Turns raw frames into service message objects: each message type is registered under a
 * two-character ASCII code, and ParseMessage reads that code from the first two bytes, creates the
 * registered type and hands it the bytes before the Crlf delimiter.
 */
using System.Text;
using DalroVio.Services.Interfaces;
using DalroVio.Services.Messages;


namespace DalroVio.Services;


/// <summary>
/// Provides a base for service managers to build off of.
/// </summary>
[PublicAPI]
public abstract class BaseServiceManager
{
    /// <summary>
    /// Two-byte delimiter; ParseMessage stops collecting parameter bytes at its first occurrence.
    /// </summary>
    protected static readonly byte[] Crlf = new byte[] { 0x19, 0x92 };

    private readonly Dictionary<string, Type> m_knownMessageTypes;


    protected BaseServiceManager()
    {
        m_knownMessageTypes = new Dictionary<string, Type>();
        // Code "00" is taken here, so subclasses cannot register it again.
        RegisterMessage<EmptyServiceMessage>("00");
    }


    #region Methods


    /// <summary>
    /// Returns null for frames under two bytes and for unknown codes. Example: code, three bytes,
    /// delimiter, more bytes gives LoadParam those three bytes; the rest is ignored.
    /// </summary>
    protected IServiceMessage? ParseMessage(byte[] bytes)
    {
        if (bytes.Length < 2)
        {
            return null;
        }

        // Get message code
        var code = Encoding.ASCII.GetString(new[]
        {
                bytes[0],
                bytes[1],
        });

        // Get the type based on message code
        if (!m_knownMessageTypes.TryGetValue(code, out var type))
        {
            return null;
        }

        var paramBytes = new List<byte>();
        var i = 2;

        for (var x = i; x < bytes.Length; x++)
        {
            if (x + 1 < bytes.Length && bytes[x] == Crlf[0] && bytes[x + 1] == Crlf[1])
            {
                break;
            }

            paramBytes.Add(bytes[x]);
            i++;
        }

        // Activator needs a public parameterless constructor on the registered type.
        if (Activator.CreateInstance(type) is not IServiceMessage message)
        {
            return null;
        }

        // LoadParam is skipped when the delimiter or frame end comes right after the code.
        if (paramBytes.Any())
        {
            message.LoadParam(paramBytes.ToArray());
        }

        return message;
    }


    protected void RegisterMessage<T>(string code) where T : IServiceMessage
    {
        m_knownMessageTypes.Add(code, typeof(T));
    }


    protected abstract void Start();
    protected abstract void Stop();


    #endregion
}
