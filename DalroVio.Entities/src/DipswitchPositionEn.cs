/*
 * Dip-switch positions; FrontPanel, the first member, is the default value.
 */
namespace DalroVio.Entities
{
  public enum DipswitchPositionEn
  {
    FrontPanel,
    RearPanel,
    Externally,
    Dip0
  }
}
