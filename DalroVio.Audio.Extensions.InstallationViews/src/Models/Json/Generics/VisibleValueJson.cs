/*
 * Pairs a value with a visibility flag; the value is excluded from hashing.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
	public class VisibleValueJson<T>
	{
		public bool Visible { get; set; }
		[IgnoreInHash]
		public T Value { get; set; }
	}
}
