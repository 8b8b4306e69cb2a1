/*
 * One capability: its enum type, availability flag and untyped parameter dictionary.
 */
using System;
using System.Collections;

namespace DalroVio.Entities {

  public interface ICapabilityBag {
    Enum Type { get; set; }
    bool Available { get; set; }

    IDictionary Parameters { get; }
  }
}
