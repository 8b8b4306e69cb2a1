/*
 * Bundles the parts of an access-control change into one command: a type and an operation, plus a
 * permission, a user and a group record. The constructor takes all five, and the private setters
 * keep outside code from replacing them afterwards. The three record classes are plain holders of
 * settable properties.
 */
using DalroVio.Security;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    public class SetAclConfigCommand : BaseCommand
    {
        public AclType AclTypeData { get; private set; }

        public AclOperation AclOperationData { get; private set; }

        public AclPermission AclPermissionData { get; private set; }

        public AclUser AclUserData { get; private set; }

        public AclGroup AclGroupData { get; private set; }

        public SetAclConfigCommand(AclType aclType, AclOperation aclOperation, AclPermission aclPermission, AclUser aclUser, AclGroup aclGroup)
            : base()
        {
            AclTypeData = aclType;
            AclOperationData = aclOperation;
            AclPermissionData = aclPermission;
            AclUserData = aclUser;
            AclGroupData = aclGroup;
        }
    }

    /// <summary>
    /// Ties a key and a group name to one permission setting.
    /// </summary>
    public class AclPermission
    {
        public string Key { get; set; }
        public string Group { get; set; }
        public AclPermissionSettings Permission { get; set; }
    }

    public class AclUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Group { get; set; }
        public bool Enable { get; set; }
    }

    public class AclGroup
    {
        public string Name { get; set; }
        public string Descritpion { get; set; }
        public bool Enable { get; set; }
    }
}
