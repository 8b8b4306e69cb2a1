/*
 * Lets an implementing type expose one IAutoUpdater through a read-only property.
 */
namespace DalroVio.AutoUpdate.Interfaces
{
	public interface IHostAutoUpdater
	{
		IAutoUpdater SoftwareAutoUpdater { get; }
	}
}
