/*
 * Protobuf contract enum of three user roles, each mapped to an upper-case name by ProtoEnum.
 */
namespace Project4221.Proto.Server
{
    using ProtoBuf;
    [ProtoContract]
    public enum pbUserRole
    {
        [ProtoEnum(Name=@"ADMIN")]
        Admin = 0,
        
        [ProtoEnum(Name=@"DESIGN_EDITOR")]
        DesignEditor = 1,
        
        [ProtoEnum(Name=@"CONTROL_MANAGER")]
        ControlManager = 2,
    }
}
