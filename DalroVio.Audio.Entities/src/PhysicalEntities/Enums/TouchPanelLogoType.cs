/*
 * Touch panel logo choices; members take the implicit values 0 to 3 in declaration order, so the
 * default value is NameOnly, not Default.
 */
using DalroVio.Serialization;

namespace DalroVio.Audio.Entities.PhysicalEntities.Enums
{
  [VersionAgnosticSerializable]
  [TypeMigratedFrom("DalroVio.Audio.Common.Windows", "DalroVio.Audio.Common.Windows.PhysicalEntities.Enums.TouchPanelLogoType")]
  public enum TouchPanelLogoType
  {
    NameOnly,
    Default,
    Custom,
    None
  }
}
