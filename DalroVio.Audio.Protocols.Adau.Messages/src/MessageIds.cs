/*
 * Holds the message id 74, the value outgoing messages use by default.
 */
namespace DalroVio.Audio.Protocols.Adau
{
    internal class MessageIds
    {
        public const byte J = 74;
    }
}
