/*
 * Packs locking levels into bytes at two bits each, four per byte, with the first value in the
 * lowest bits. The second overload packs arr before args as one continuous sequence.
 */
using System;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common
{
	public static class LockingHelper
	{
		public static Byte[] GetLockingBytes(params LockingType[] args)
		{
			// Rounds up, so five values need two bytes, and the fifth lands in bits 0–1 of the
			// second byte once i reaches 8.
			Byte[] retval = new Byte[(Int32)Math.Ceiling(args.Length / 4d)];
			int offset = 0;
			int i = 0;
			foreach (LockingType param in args)
			{
				if (i == 8)
				{
					offset++;
					i = 0;
				}

				retval[offset] |= (Byte)((Byte)param << i);

				i += 2;
			}
			return retval;
		}

		public static byte[] GetLockingBytes(LockingType[] arr, params LockingType[] args)
		{
			Byte[] retval = new Byte[(Int32)Math.Ceiling((args.Length + arr.Length) / 4d)];

			int offset = 0;
			int i = 0;
			for (int j = 0; j < arr.Length; j++)
			{
				if (i == 8)
				{
					offset++;
					i = 0;
				}

				retval[offset] |= (Byte)((Byte)arr[j] << i);

				i += 2;
			}

			for (int j = 0; j < args.Length; j++)
			{
				if (i == 8)
				{
					offset++;
					i = 0;
				}

				retval[offset] |= (Byte)((Byte)args[j] << i);

				i += 2;
			}
			return retval;
		}
	}
}
