/*
 * Converts tuples of up to seven items to and from a BaseStatus whose Registry holds each item
 * under the keys Item1, Item2 and so on. GetStatus stores the items by position. The FromStatus
 * overloads read the same keys back and cast each value to the requested type, so the type
 * arguments must match the stored values or the cast throws. For example, the tuple (3, "a")
 * becomes Item1 = 3 and Item2 = "a", which FromStatus<int, string> turns back into a Tuple<int,
 * string>.
 */
using System.Runtime.CompilerServices;
using System;

namespace DalroVio.Entities.Extensions;

public static class TupleHelper
{
  public static Tuple<T1> FromStatus<T1>(BaseStatus status)
  {
    return new Tuple<T1>((T1)status.Registry["Item1"]);
  }
  public static Tuple<T1, T2> FromStatus<T1, T2>(BaseStatus status)
  {
    return new Tuple<T1, T2>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"]);
  }
  public static Tuple<T1, T2, T3> FromStatus<T1, T2, T3>(BaseStatus status)
  {
    return new Tuple<T1, T2, T3>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"], (T3)status.Registry["Item3"]);
  }
  public static Tuple<T1, T2, T3, T4> FromStatus<T1, T2, T3, T4>(BaseStatus status)
  {
    return new Tuple<T1, T2, T3, T4>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"], (T3)status.Registry["Item3"], (T4)status.Registry["Item4"]);
  }
  public static Tuple<T1, T2, T3, T4, T5> FromStatus<T1, T2, T3, T4, T5>(BaseStatus status)
  {
    return new Tuple<T1, T2, T3, T4, T5>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"], (T3)status.Registry["Item3"], (T4)status.Registry["Item4"], (T5)status.Registry["Item5"]);
  }
  public static Tuple<T1, T2, T3, T4, T5, T6> FromStatus<T1, T2, T3, T4, T5, T6>(BaseStatus status)
  {
    return new Tuple<T1, T2, T3, T4, T5, T6>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"], (T3)status.Registry["Item3"], (T4)status.Registry["Item4"], (T5)status.Registry["Item5"], (T6)status.Registry["Item6"]);
  }
  public static Tuple<T1, T2, T3, T4, T5, T6, T7> FromStatus<T1, T2, T3, T4, T5, T6, T7>(BaseStatus status)
  {
    return new Tuple<T1, T2, T3, T4, T5, T6, T7>((T1)status.Registry["Item1"], (T2)status.Registry["Item2"], (T3)status.Registry["Item3"], (T4)status.Registry["Item4"], (T5)status.Registry["Item5"], (T6)status.Registry["Item6"], (T7)status.Registry["Item7"]);
  }

  public static BaseStatus GetStatus(this ITuple tuple)
  {
    // Seven is the largest arity the FromStatus overloads can rebuild, so longer tuples are
    // rejected before anything is stored.
    if (tuple.Length > 7)
    {
      throw new Exception("Maximum supported items in a tuple is 7");
    }

    var vals = new BaseStatus();
    for (int i = 0; i < tuple.Length; i++)
    {
      vals.Registry[$"Item{i + 1}"] = tuple[i];
    }

    return vals;
  }
}
