/*
 * Wraps a mute parameters message. Channels and the per-channel mute array are read from the
 * message on every access, not copied.
 */
using DalroVio.Audio.Common.QuattroCanaliNonDSP.ParameterClasses;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Output
{
    public class UpdateMuteOperation : Operation, IMuteParameters
    {
        readonly IMuteParameters _message;

        public int Channels => _message.Channels;
        public bool[] Mute => _message.Mute;

        public UpdateMuteOperation(IMuteParameters message)
        {
            _message = message;
        }

    }
}
