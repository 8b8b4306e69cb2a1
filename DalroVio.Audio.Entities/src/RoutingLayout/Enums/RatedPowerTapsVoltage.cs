/*
 * Tap voltage levels whose numeric values equal the number in each name.
 */
using DalroVio.Serialization;
using AudioCommon = DalroVio.Audio.Common;

namespace DalroVio.Audio.Entities.RoutingLayout.Enums
{
  [VersionAgnosticSerializable]
  [TypeMigratedFrom("DalroVio.Audio.Windows", "DalroVio.Audio.Windows.Enums.RatedPowerTapsVoltage")]
  public enum RatedPowerTapsVoltage
  {
    V100 = 100,
    V70 = 70,
    V25 = 25,

    /// <summary>
    /// Shares the value of V100, so the two compare equal and ToString may print either name.
    /// </summary>
    HighVoltage = V100
  }
}
