/*
 * Holds a network interface id and an on/off flag, set through either constructor or the public
 * setters.
 */
namespace Armonia.Common.Settings
{
	public class NetworkSettings
	{
		#region ManualConfigParameters

		public bool Active { get; set; }
		public string InterfaceId { get; set; }

		#endregion ManualConfigParameters

		public NetworkSettings(string interfaceId, bool active)
		{
			InterfaceId = interfaceId;
			Active = active;
		}

		public NetworkSettings() { }
	}
}
