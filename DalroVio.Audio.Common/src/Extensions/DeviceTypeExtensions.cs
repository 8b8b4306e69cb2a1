/*
 * Maps a DeviceType to a deploy priority number: Server gives 0, Verso 10, Node 20 and WallMount
 * 30. Any other value gives int.MaxValue.
 */
using DalroVio.Audio.Common.InstallSys.Discovery;

namespace DalroVio.Audio.Common.Extensions
{
	public static class DeviceTypeExtensions
	{
		public static int GetDeployPriority(this DeviceType deviceType)
		{
			if (deviceType == DeviceType.Server)
			{
				return 0;
			}

			// Server needs exact equality, but the rest use HasFlag and are tested in order. A
			// value carrying both Verso and Node flags gets 10, and Server combined with another
			// flag falls through to that flag's number.
			if (deviceType.HasFlag(DeviceType.Verso))
			{
				return 10;
			}

			if (deviceType.HasFlag(DeviceType.Node))
			{
				return 20;
			}

			if (deviceType.HasFlag(DeviceType.WallMount))
			{
				return 30;
			}

			return int.MaxValue;
		}
	}
}
