/*
 * Flags whether polarity can be managed and lists its polarity providers.
 */
using System.Collections.Generic;

namespace DalroVio.Entities {
  public interface ICanManagePolarity {
    bool CanManagePolarity { get; set; }
    IEnumerable<IProvidePolarity> PolarityProviders { get; } 
  }
}
