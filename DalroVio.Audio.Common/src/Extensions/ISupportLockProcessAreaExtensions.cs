/*
 * Returns the code that the block's LockingState gives for the block's own LockingComponent. A
 * null block throws when LockingState is read.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Common.Extensions
{
	public static class ISupportLockProcessAreaExtensions
	{
		public static string GetValidCode(this ISupportLockProcessArea block)
		{
			return block.LockingState.GetValidCode(block.LockingComponent);
		}
	}
}
