namespace DalroVio.Security
{
	/// <summary>
	/// An object whose use is gated by the access control list; its ACL id is the dotted path of
	/// the ids of its parents and its own.
	/// </summary>
	public interface IAccessManagedObject
	{
		string AclObjectId { get; }
		string ObjectDescription { get; }
		IAccessManagedObject AclParent { get; }
	}
}
