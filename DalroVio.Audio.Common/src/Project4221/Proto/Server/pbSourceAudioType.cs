using ProtoBuf;

namespace Project4221.Proto.Server
{
    /// <summary>
    /// Kind of program material a source carries, used for its icon.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public enum pbSourceAudioType
    {
        Generic = 0,
        Cd = 1,
        Cloudmusic = 2,
        Mic = 3,
        Mixingconsole = 4,
        Plug = 5,
        Radio = 6,
        Tape = 7,
        Priorityinput = 8
    }
}
