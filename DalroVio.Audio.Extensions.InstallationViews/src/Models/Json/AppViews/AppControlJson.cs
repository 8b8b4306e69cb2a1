/*
 * Base app-view control record holding an id and a name; IsEqual compares both and treats null as
 * unequal.
 */
using DalroVio.Interfaces;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews
{
	public class AppControlJson : IValuesEquatable<AppControlJson>
	{
		public uint Id { get; set; }
		public string Name { get; set; }

		public virtual bool IsEqual(AppControlJson other)
		{
			return other != null && Id == other.Id && other.Name == Name;
		}
	}
}
