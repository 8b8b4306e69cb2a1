/*
 * Packs up to 96 filter slots into a fixed 128-byte block and reads it back. The block has a
 * 12-byte activation bitmap with one bit per slot, then a 24-byte layer bitmap with two bits per
 * slot. It ends with a 92-byte field: a length byte followed by a BigInteger whose base-160 digits
 * hold each slot's filter id minus 96. Decode fills FilterEntries with exactly 96 items, null for
 * inactive slots, and Encode reads them back by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using DalroVio.Audio.Common.Interfaces.RCP;
using DalroVio.Diagnostics.Exceptions;
using DalroVio.Extensions;
using DalroVio.Utilities;

namespace DalroVio.Audio.Common.Grouping
{
	public class GroupFiltersParametersCollection : ParametersCollection
	{
		/// <summary>
		/// Ids are stored relative to this offset, so filter id 100 becomes digit 4.
		/// </summary>
		private const UInt32 FILTER_ID_OFFSET = 96;
		/// <summary>
		/// Each slot takes one base-160 digit. A filter id round-trips only if it lies between 96
		/// and 255, because a larger digit would carry into the next slot.
		/// </summary>
		private const UInt32 POWER_BASE = 160;
		private const int INVERSE_BIT_SIZE = sizeof(Byte) * 8;

		public const UInt32 MAX_FILTERS_PER_GROUP = 96;
		public const UInt32 FILTERS_ASSOCIATION_LIST_SIZE = 92;
		public const UInt32 FILTERS_ACTIVATION_LIST_SIZE = 12;
		/// <summary>
		/// 96 slots times 2 bits, divided by 8, gives 24 bytes.
		/// </summary>
		public const UInt32 LAYERS_ASSOCIATION_LIST_SIZE = (MAX_FILTERS_PER_GROUP * sizeof(Byte) * 2 / 8);
		/// <summary>
		/// 12 + 24 + 92 gives 128 bytes.
		/// </summary>
		public const UInt32 SIZE = FILTERS_ACTIVATION_LIST_SIZE + LAYERS_ASSOCIATION_LIST_SIZE + FILTERS_ASSOCIATION_LIST_SIZE;

		private const int LAYERS_ASSOCIATION_MASK = 3;
		private const int FILTERS_ACTIVATION_MASK = 1;

		private IEnumerable<GroupFilterEntry> m_FilterEntries;
		public IEnumerable<GroupFilterEntry> FilterEntries { get { return m_FilterEntries; } set { m_FilterEntries = value; } }

		public override Boolean Decode(Byte[] buffer, int offset, int count, out int decodedCount)
		{
			decodedCount = 0;
			// Only count is checked against SIZE. Reading past the real end of the buffer makes
			// BlockCopy throw, which sends decoding to the catch block.
			if (count >= SIZE)
			{

				int start = offset;
				try
				{
					// activation mask
					Byte[] activationMask = new Byte[FILTERS_ACTIVATION_LIST_SIZE];
					Buffer.BlockCopy(buffer, offset, activationMask, 0, (int)FILTERS_ACTIVATION_LIST_SIZE);
					offset += (int)FILTERS_ACTIVATION_LIST_SIZE;

					// layers mask
					Byte[] layersMask = new Byte[LAYERS_ASSOCIATION_LIST_SIZE];
					Buffer.BlockCopy(buffer, offset, layersMask, 0, (int)LAYERS_ASSOCIATION_LIST_SIZE);
					offset += (int)LAYERS_ASSOCIATION_LIST_SIZE;

					// filter ids
					Byte[] filterIdsBuffer = new Byte[FILTERS_ASSOCIATION_LIST_SIZE];
					Buffer.BlockCopy(buffer, offset, filterIdsBuffer, 0, (int)FILTERS_ASSOCIATION_LIST_SIZE);
					offset += (int)FILTERS_ASSOCIATION_LIST_SIZE;


					List<GroupFilterEntry> filterEntries = new List<GroupFilterEntry>();
					// The length prefix is capped at 91, the number of bytes after it. For 96
					// digits of base 160 the value needs about 703 bits, which is 88 bytes plus a
					// possible sign byte, so it fits.
					Int32 max = Math.Min((Int32)filterIdsBuffer[0], (Int32)(FILTERS_ASSOCIATION_LIST_SIZE - 1));  
                    Byte[] idBuffer = new Byte[max];
					Buffer.BlockCopy(filterIdsBuffer, 1, idBuffer, 0, max);

					// Little-endian two's-complement bytes, matching what ToByteArray writes in
					// Encode.
					BigInteger BigIntegerFilterId = new BigInteger(idBuffer);
					for (int i = 0; i < MAX_FILTERS_PER_GROUP; i++)
					{
						// Slot i uses bit i % 8 of byte i / 8. For slot 10 that is byte 1, bit 2.
						if (((activationMask[i / INVERSE_BIT_SIZE] >> i % INVERSE_BIT_SIZE) & FILTERS_ACTIVATION_MASK) != 0)
						{
							// ModPow with exponent 1 is just the value mod 160, which is the
							// lowest remaining digit. The offset is then added back.
							UInt32 id = (UInt32)(BigInteger.ModPow(BigIntegerFilterId, 1, POWER_BASE) + FILTER_ID_OFFSET);
							// Two bits per slot: slot 5 uses byte 10 / 8 = 1, shifted right by 10
							// % 8 = 2.
							UInt16 layerId = (UInt16)((layersMask[2 * i / INVERSE_BIT_SIZE] >> 2 * i % INVERSE_BIT_SIZE) & LAYERS_ASSOCIATION_MASK);
							var entry = new GroupFilterEntry(id, layerId);

							filterEntries.Add(entry);
						}
						else
						{
							// The null keeps list positions aligned with slot numbers.
							filterEntries.Add(null);
						}

						// The value is divided for every slot, active or not, so the digits stay
						// in step with the slot index exactly as Encode placed them.
						BigIntegerFilterId /= POWER_BASE;
					}
					m_FilterEntries = filterEntries.AsReadOnly();

					decodedCount = offset - start;
					return true;
				}
				catch (Exception ex)
				{
					// If anything in the try block throws, decoding falls back to 96 entries with
					// ids 96 + i and layers 0 to 2 (slots 0-31 get layer 0, 32-63 layer 1, 64-95
					// layer 2). The method still returns true, and decodedCount stays 0 on this
					// path.
					var filterEntries = new List<GroupFilterEntry>();
					for (int i = 0; i < MAX_FILTERS_PER_GROUP; i++)
					{
						filterEntries.Add(new GroupFilterEntry((UInt32)(FILTER_ID_OFFSET + i), (UInt16)(i / 32)));
					}
					m_FilterEntries = filterEntries.AsReadOnly();

					// The exception is only reported when an IExceptionHandler is registered.
					IExceptionHandler exceptionHandler = PIoC.Get<IExceptionHandler>();
					if (exceptionHandler != null)
						exceptionHandler.SignalHandledException(ex);

					return true;
				}
			}
			else
			{
				return false;
			}
		}

		public override void Encode(Stream stream)
		{
			// A null list encodes as all slots inactive.
			IList<GroupFilterEntry> filterEntries = m_FilterEntries == null ? new List<GroupFilterEntry>() : m_FilterEntries.AsList();

			Byte[] activationMask = new Byte[FILTERS_ACTIVATION_LIST_SIZE];
			Byte[] layersMask = new Byte[LAYERS_ASSOCIATION_LIST_SIZE];
			Byte[] filterIdsBuffer = new Byte[FILTERS_ASSOCIATION_LIST_SIZE];

			BigInteger BigIntegerFilterId = default(BigInteger);
			for (int i = 0; i < MAX_FILTERS_PER_GROUP; i++)
			{
				// Positions past the end of the list read as null, so a shorter list leaves the
				// remaining slots inactive, and items beyond index 95 are never written.
				var entry = filterEntries.ElementAtOrDefault<GroupFilterEntry>(i);
				if (entry != null)
				{
					int activationMaskIndex = i / INVERSE_BIT_SIZE;
					int layersMaskIndex = 2 * i / INVERSE_BIT_SIZE;
					int activationBit = FILTERS_ACTIVATION_MASK << i % INVERSE_BIT_SIZE;
					// The layer is masked to two bits, so layer 5 is stored as 1.
					int layerBits = (LAYERS_ASSOCIATION_MASK & entry.LayerId) << 2 * i % INVERSE_BIT_SIZE;

					activationMask[activationMaskIndex] |= (Byte)activationBit;
					layersMask[layersMaskIndex] |= (Byte)layerBits;

					// Absent slots add nothing, so their digit is 0. For example, slot 0 with id
					// 100 and slot 1 with id 97 give 4 + 1 × 160 = 164.
					BigIntegerFilterId += new BigInteger(entry.FilterId - FILTER_ID_OFFSET) * BigInteger.Pow(POWER_BASE, i);
				}
			}

			Byte[] filterbuffer = BigIntegerFilterId.ToByteArray();

			// 164 serializes as two bytes, 0xA4 then a 0x00 sign byte, so the prefix is 2. With no
			// entries the value is zero, which ToByteArray writes as a single zero byte.
			filterIdsBuffer[0] = (Byte)filterbuffer.Length;
			Buffer.BlockCopy(filterbuffer, 0, filterIdsBuffer, 1, filterbuffer.Length);

			stream.Write(activationMask);
			stream.Write(layersMask);
			stream.Write(filterIdsBuffer);
		}
	}
}
