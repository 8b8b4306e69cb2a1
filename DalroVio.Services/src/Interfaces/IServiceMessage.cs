namespace DalroVio.Services.Interfaces;


/// <summary>
/// A message exchanged with a local service: a two-letter code, then its parameter bytes.
/// </summary>
[PublicAPI]
public interface IServiceMessage
{
    /// <summary>
    /// The two ASCII letters that tell the message type on the wire.
    /// </summary>
    string Code { get; }


    /// <summary>
    /// The whole frame: code, parameter bytes, end marker.
    /// </summary>
    byte[] Serialize();


    /// <summary>
    /// Loads the parameter bytes read after the code.
    /// </summary>
    void LoadParam(byte[] data);
}
