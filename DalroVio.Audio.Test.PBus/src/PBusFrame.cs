using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Test.PBus
{
    /// <summary>
    /// Frame body shared by requests and responses: the 3-character magic followed by the
    /// commands. The CRC and the STX/ETX framing are added by the transport.
    /// </summary>
    public abstract class PBusFrame<TFrame> where TFrame : PBusFrame<TFrame>
    {
        private readonly string m_magic;

        private List<PBusCmd> m_cmds = new List<PBusCmd>();

        /// <param name="magic">Magic written by outByteStream.</param>
        protected PBusFrame(string magic) { m_magic = magic; }

        public List<PBusCmd> cmds() { return m_cmds; }

        public void clearCmd() { m_cmds.Clear(); }

        public void addCmd<T>(ref T cmd) where T : PBusCmd { m_cmds.Add(cmd); }

        /// <summary>
        /// Reads one command of this frame's kind from the start of data into cmd; returns the
        /// bytes used, 0 when the command is short or has an unknown opcode.
        /// </summary>
        protected abstract UInt32 readCmd(List<byte> data, out PBusCmd cmd);

        /// <summary>
        /// Serialises the frame's magic and commands, in the order they were added.
        /// </summary>
        public List<byte> outByteStream(ref TFrame frame)
        {
            List<byte> outStream = new List<byte>(Encoding.ASCII.GetBytes(m_magic));
            foreach (PBusCmd cmd in frame.m_cmds)
            {
                outStream.AddRange(cmd.outByteStream());
            }
            return outStream;
        }

        /// <summary>
        /// Fills the frame's commands from a frame without CRC; false when the magic differs or a
        /// command is short or has an unknown opcode.
        /// </summary>
        public bool inByteStream(List<byte> data, ref TFrame frame, string magic)
        {
            frame.m_cmds.Clear();
            if (data.Count < magic.Length || Encoding.ASCII.GetString(data.Take(magic.Length).ToArray()) != magic)
                return false;

            List<byte> rest = data.Skip(magic.Length).ToList();
            while (rest.Count > 0)
            {
                UInt32 used = readCmd(rest, out PBusCmd cmd);
                if (used == 0)
                    return false;
                frame.m_cmds.Add(cmd);
                rest.RemoveRange(0, (int)used);
            }
            return true;
        }
    }
}
