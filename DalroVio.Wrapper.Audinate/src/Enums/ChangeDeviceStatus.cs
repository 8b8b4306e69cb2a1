/*
 * Three-value enum naming a device change: Added, Modified or Removed, numbered 0 to 2.
 */
namespace DalroVio.Wrapper.Audinate.Enums
{
    internal enum ChangeDeviceStatus
    {
        Added, 
        Modified, 
        Removed,
    }
}
