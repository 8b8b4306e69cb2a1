namespace DalroVio.Security
{
	/// <summary>
	/// The kind of access-control entry an ACL configuration command acts on (DalroVio.Audio.Common.Flexa's SetAclConfigCommand): a group, a
	/// user or the permissions of a key. No source gives the device numbers: numbered in the order the callers meet them.
	/// </summary>
	public enum AclType
	{
		Group,
		User,
		Key
	}
}
