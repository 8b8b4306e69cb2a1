/*
 * Component contract adding a settable restricted flag and a read-only identifier to IRestricted.
 */
namespace DalroVio.Entities.Components
{
	public interface IRestrictedComponent : IRestricted
	{
		bool Restricted { get; set; }
		string RestrictId { get; }
	}
}
