namespace DalroVio.Security
{
	/// <summary>
	/// What an ACL configuration command does with its entry: create (set) it or delete (clear) it. No source gives the
	/// device numbers: numbered in the order the callers meet them.
	/// </summary>
	public enum AclOperation
	{
		Create,
		Delete
	}
}
