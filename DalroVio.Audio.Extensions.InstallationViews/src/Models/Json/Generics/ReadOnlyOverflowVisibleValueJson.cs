/*
 * Adds flags for whether the value can increase or decrease; both flags are excluded from hashing.
 */
namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics
{
    public class ReadOnlyOverflowVisibleValueJson<T> : ReadOnlyVisibleValueJson<T>
    {
	    [IgnoreInHash] public bool CanIncrease { get; set; }
	    [IgnoreInHash] public bool CanDecrease { get; set; }
    }
}
