using System;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.QuattroCanaliNonDSP
{
    public class ConversionContext : DalroVio.Network.ConversionContext
    {
        private int Seed { get; set; }

        public ConversionContext(RemoteEntity remoteEntity)
            : base(remoteEntity)
        {
            // Only 1000 possible seeds exist, so contexts created in the same millisecond share a
            // start value.
            Seed = new Random(DateTime.Now.Millisecond).Next();
        }

        public int GetUniqueMessageId()
        {
            // The start value is never returned; incrementing past int.MaxValue wraps to negative.
            Seed++;
            return Seed;
        }
    }
}
