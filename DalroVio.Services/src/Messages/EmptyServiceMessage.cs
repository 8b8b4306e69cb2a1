using System.Text;
using DalroVio.Services.Interfaces;


namespace DalroVio.Services.Messages;


/// <summary>
/// The message with code "00" and no parameter, the reply to a request that returns nothing.
/// </summary>
[PublicAPI]
public class EmptyServiceMessage : IServiceMessage
{
    public const string CODE = "00";

    private static readonly byte[] Crlf = new byte[] { 0x19, 0x92 };


    public string Code => CODE;


    public byte[] Serialize()
    {
        return Encoding.ASCII.GetBytes(Code).Concat(Crlf).ToArray();
    }


    public void LoadParam(byte[] data)
    {
        throw new InvalidOperationException("You cannot load param in paramless object");
    }


    public override string ToString() => Code;
}
