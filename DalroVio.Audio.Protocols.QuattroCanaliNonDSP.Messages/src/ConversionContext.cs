using System;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    public class ConversionContext : DalroVio.Network.ConversionContext
    {
        private int m_seed;

        public ConversionContext(RemoteEntity remoteEntity)
            : base(remoteEntity)
        {
            // Only 1000 possible seeds exist, so contexts created in the same millisecond share a
            // start value.
            m_seed = new Random(DateTime.Now.Millisecond).Next();
        }

        public int GetUniqueMessageId()
        {
            // The start value is never returned; the increment is atomic, so concurrent callers get
            // distinct ids, and past int.MaxValue it wraps to negative.
            return System.Threading.Interlocked.Increment(ref m_seed);
        }
    }
}
