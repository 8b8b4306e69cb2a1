/*
 * Holds the lock flags for a preset's output EQ and converts them to and from a fixed byte frame.
 * GetBytes writes 37 single-byte flags from the scalar properties, then one byte per entry of the
 * channel and pre-output filter arrays, then the 2-byte lock code. Encode streams that frame, and
 * Decode reads it back field by field in the same order. DecodeBytes builds a fresh instance and
 * fills it through Decode, so the frame size it expects comes from the constructor's array
 * lengths. The frame carries no markers or length prefix, so the write order in GetBytes and the
 * read order in Decode must stay in step.
 */
using DalroVio.Entities.Components;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common.DSP4.Locking
{
	/// <summary>
	/// Output-EQ lock settings for a preset, flattened into the 119-byte frame stored at
	/// PresetOutputEqLockingArea.
	/// </summary>
	public class OutputEqParametersCollection : ParametersCollection
	{
		/// <summary>
		/// Not used by GetBytes. The frame stores only the 2-byte OutputEqLockCode.
		/// </summary>
		public const int PASSWORD_LENGTH = 8;

		private ushort m_OutputEqLockCode;

        /// <summary>
        /// Each flag becomes one byte in the frame. The properties are declared channel by channel,
        /// but GetBytes and Decode group them by parameter, so Channel1Delay is frame byte 4, not
        /// byte 1.
        /// </summary>
        public DalroVio.Entities.Components.LockingType Channel1Gain { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1Delay { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1PhaseReverse { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2Gain { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2Delay { get; set; }        
        public DalroVio.Entities.Components.LockingType Channel2PhaseReverse { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3Gain { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3Delay { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3PhaseReverse { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4Gain { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4Delay { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4PhaseReverse { get; set; }
        /// <summary>
        /// Crossover flags are the one group ordered by channel. Channel1XOver1 and Channel1XOver2
        /// are frame bytes 12 and 13, before channel 2's pair at 14 and 15.
        /// </summary>
        public DalroVio.Entities.Components.LockingType Channel1XOver1 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1XOver2 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2XOver1 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2XOver2 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3XOver1 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3XOver2 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4XOver1 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4XOver2 { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1CustomFir { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2CustomFir { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3CustomFir { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4CustomFir { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1DampingControl { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2DampingControl { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3DampingControl { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4DampingControl { get; set; }        
        public DalroVio.Entities.Components.LockingType Channel1PowerLimiter { get; set; }        
        public DalroVio.Entities.Components.LockingType Channel2PowerLimiter { get; set; }        
        public DalroVio.Entities.Components.LockingType Channel3PowerLimiter { get; set; }        
        public DalroVio.Entities.Components.LockingType Channel4PowerLimiter { get; set; }
        public DalroVio.Entities.Components.LockingType Channel1PeakLimiter { get; set; }
        public DalroVio.Entities.Components.LockingType Channel2PeakLimiter { get; set; }
        public DalroVio.Entities.Components.LockingType Channel3PeakLimiter { get; set; }
        public DalroVio.Entities.Components.LockingType Channel4PeakLimiter { get; set; }
        /// <summary>
        /// Frame byte 36, the last of the 37 single flags. The filter arrays follow from byte 37.
        /// </summary>
        public DalroVio.Entities.Components.LockingType PreOutputCustomFir { get; set; }
        /// <summary>
        /// With the constructor's 64 entries, this array fills frame bytes 37 to 100, one byte per
        /// entry.
        /// </summary>
        public DalroVio.Entities.Components.LockingType[] ChannelParametricFilters { get; set; }
        public DalroVio.Entities.Components.LockingType[] ChannelCrossoverFilters { get; set; }
		public DalroVio.Entities.Components.LockingType[] ChannelCustomFilters { get; set; }
		/// <summary>
		/// With 16 entries, this array fills frame bytes 101 to 116, and the lock code then takes
		/// bytes 117 and 118.
		/// </summary>
		public DalroVio.Entities.Components.LockingType[] PreOutputParametricFilters { get; set; }

		/// <summary>
		/// Stored in the last two frame bytes. Any ushort, including 0, is written unchanged.
		/// </summary>
		public ushort OutputEqLockCode
		{
			get { return m_OutputEqLockCode; }
			set { m_OutputEqLockCode = value; }
		}

		/// <summary>
		/// Array lengths fix the frame layout: 64 channel filter flags plus 16 pre-output filter
		/// flags.
		/// </summary>
		public OutputEqParametersCollection()
		{
			// Decode derives the expected frame size from these lengths, so an instance whose
			// arrays were replaced reads a frame of a different size.
			ChannelParametricFilters = new DalroVio.Entities.Components.LockingType[64];
			PreOutputParametricFilters = new DalroVio.Entities.Components.LockingType[16];
		}

		/// <summary>
		/// The frame is built from this instance only. The byte order below is the layout the
		/// device reads, so reordering shifts every later field.
		/// </summary>
		public byte[] GetBytes(OutputEqParametersCollection collection)
		{
			// 37 single-byte flags, grouped by parameter rather than by channel: all four gains,
			// then all four delays, and so on.
			var bytes = new List<byte>
			{
                (byte)this.Channel1Gain,
                (byte)this.Channel2Gain,
                (byte)this.Channel3Gain,
                (byte)this.Channel4Gain,
                (byte)this.Channel1Delay,
                (byte)this.Channel2Delay,
                (byte)this.Channel3Delay,
                (byte)this.Channel4Delay,
                (byte)this.Channel1PhaseReverse,
                (byte)this.Channel2PhaseReverse,
                (byte)this.Channel3PhaseReverse,
                (byte)this.Channel4PhaseReverse,
                (byte)this.Channel1XOver1,
                (byte)this.Channel1XOver2,
                (byte)this.Channel2XOver1,
                (byte)this.Channel2XOver2,
                (byte)this.Channel3XOver1,
                (byte)this.Channel3XOver2,
                (byte)this.Channel4XOver1,
                (byte)this.Channel4XOver2,
                (byte)this.Channel1CustomFir,
                (byte)this.Channel2CustomFir,
                (byte)this.Channel3CustomFir,
                (byte)this.Channel4CustomFir,
                (byte)this.Channel1DampingControl,
                (byte)this.Channel2DampingControl,
                (byte)this.Channel3DampingControl,
                (byte)this.Channel4DampingControl,
                (byte)this.Channel1PowerLimiter,
                (byte)this.Channel2PowerLimiter,
                (byte)this.Channel3PowerLimiter,
                (byte)this.Channel4PowerLimiter,
                (byte)this.Channel1PeakLimiter,
                (byte)this.Channel2PeakLimiter,
                (byte)this.Channel3PeakLimiter,
                (byte)this.Channel4PeakLimiter,
                (byte)this.PreOutputCustomFir
            };
			// Each flag is cast to one byte. Replacing an array with a different length changes
			// the frame size, and a null array throws here.
			bytes.AddRange(this.ChannelParametricFilters.Select(channelParametricFilter => (byte)channelParametricFilter));
			bytes.AddRange(this.PreOutputParametricFilters.Select(preOutputParametricFilter => (byte)preOutputParametricFilter));
			// The lock code takes 2 bytes in the machine's byte order (low byte first on
			// little-endian hosts), giving 37 + 64 + 16 + 2 = 119.
			bytes.AddRange(System.BitConverter.GetBytes(this.OutputEqLockCode));
			return bytes.ToArray();
		}

		/// <summary>
		/// Reads a frame GetBytes wrote (the status registry keeps it as bytes) into a new collection.
		/// </summary>
		public OutputEqParametersCollection DecodeBytes(byte[] collection)
		{
			var decoded = new OutputEqParametersCollection();
			// Decode writes into the new instance's default arrays, so the byte array must hold at
			// least 119 bytes. With a shorter array, Decode returns false, that result is
			// discarded, and the returned collection keeps its default flags and a lock code of 0.
			decoded.Decode(collection, 0, collection.Length, out _);
			return decoded;
		}

		public override void Encode(System.IO.Stream stream)
		{
			// Writes the 119-byte frame with no length prefix, so whatever reads the stream must
			// know the size in advance.
			var bytes = GetBytes(this);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Reads the frame GetBytes writes: 37 flags, the channel and pre-output filter flags, then
		/// the 2-byte lock code.
		/// </summary>
		public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
		{
			// Set before the size check, so the out value is 0 on a short buffer, and no property
			// has been changed when false is returned.
			decodedCount = 0;
			// With the constructor's arrays, this is 37 + 64 + 16 + 2 = 119.
			int size = 37 + ChannelParametricFilters.Length + PreOutputParametricFilters.Length + 2;
			if (count < size)
				return false;
			var flags = new System.Action<LockingType>[]
			{
				v => Channel1Gain = v, v => Channel2Gain = v, v => Channel3Gain = v, v => Channel4Gain = v,
				v => Channel1Delay = v, v => Channel2Delay = v, v => Channel3Delay = v, v => Channel4Delay = v,
				v => Channel1PhaseReverse = v, v => Channel2PhaseReverse = v, v => Channel3PhaseReverse = v, v => Channel4PhaseReverse = v,
				v => Channel1XOver1 = v, v => Channel1XOver2 = v, v => Channel2XOver1 = v, v => Channel2XOver2 = v,
				v => Channel3XOver1 = v, v => Channel3XOver2 = v, v => Channel4XOver1 = v, v => Channel4XOver2 = v,
				v => Channel1CustomFir = v, v => Channel2CustomFir = v, v => Channel3CustomFir = v, v => Channel4CustomFir = v,
				v => Channel1DampingControl = v, v => Channel2DampingControl = v, v => Channel3DampingControl = v, v => Channel4DampingControl = v,
				v => Channel1PowerLimiter = v, v => Channel2PowerLimiter = v, v => Channel3PowerLimiter = v, v => Channel4PowerLimiter = v,
				v => Channel1PeakLimiter = v, v => Channel2PeakLimiter = v, v => Channel3PeakLimiter = v, v => Channel4PeakLimiter = v,
				v => PreOutputCustomFir = v
			};
			int pos = offset;
			// The setters run in array order, which matches GetBytes: byte offset + 0 goes to
			// Channel1Gain and byte offset + 36 goes to PreOutputCustomFir.
			foreach (var set in flags)
				set((LockingType)buffer[pos++]);
			// pos now equals offset + 37. Each byte is cast straight to LockingType, and an enum
			// cast accepts any value from 0 to 255.
			for (int i = 0; i < ChannelParametricFilters.Length; i++)
				ChannelParametricFilters[i] = (LockingType)buffer[pos++];
			for (int i = 0; i < PreOutputParametricFilters.Length; i++)
				PreOutputParametricFilters[i] = (LockingType)buffer[pos++];
			// BitConverter uses the host byte order, like GetBytes, so a frame written and read on
			// the same kind of host round-trips. For example, bytes 0x34 0x12 give 0x1234 on a
			// little-endian host.
			OutputEqLockCode = System.BitConverter.ToUInt16(buffer, pos);
			// Reports the fixed frame size even when count was larger, so a caller can advance by
			// 119 bytes to reach whatever follows.
			decodedCount = size;
			return true;
		}
	}
}
