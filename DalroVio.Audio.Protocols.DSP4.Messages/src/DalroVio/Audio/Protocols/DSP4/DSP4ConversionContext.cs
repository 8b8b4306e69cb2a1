/*
 * Hands out message ids for one remote entity, counting up by one from a random starting value.
 */
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.DSP4
{
	public class DSP4ConversionContext : ConversionContext
	{

		private int Seed { get; set; }

		public DSP4ConversionContext(RemoteEntity remoteEntity)
            : base(remoteEntity)
		{
            // The starting id is drawn from a Random seeded with the current time's millisecond.
            Seed = new System.Random(System.DateTime.Now.Millisecond).Next();
            
		}

		public int GetUniqueMessageId()
		{
			// Each call returns the previous id plus one.
			this.Seed += 1;
			return this.Seed;
		}

	}
}
