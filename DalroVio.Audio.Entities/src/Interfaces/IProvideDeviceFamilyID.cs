/*
 * Exposes a device family id as an int, returned by a method rather than a property.
 */
namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IProvideDeviceFamilyID
  {
    int GetDeviceFamilyId();
  }
}
