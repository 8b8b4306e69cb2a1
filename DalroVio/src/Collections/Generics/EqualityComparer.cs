using System.Collections;
using System.Collections.Generic;

namespace DalroVio.Collections.Generics;

/// <summary>
/// Provides an alternative for EqualityComparer{T} class, by using Func{T,T,bool} to determine Equals,
/// and Func{T,int} to determine GetHashCode
/// </summary>
public class EqualityComparer<T> : IEqualityComparer<T>, IEqualityComparer
{
  /// <summary>
  /// Either delegate may be null. The comparer then falls back to the object's own Equals or
  /// GetHashCode.
  /// </summary>
  readonly Func<T, T, bool> m_equals;
  readonly Func<T, int> m_getHash;

  /// <summary>
  /// Creates new instance of the EqualityComparer{T}
  /// </summary>
  /// <param name="equalsMethod">The function (optionally) in charge of establishing equalitty betwen to objects of type T</param>
  /// <param name="getHashCodeMethod">The function (optionally) in charge of the generation hash codes of all the elements in the keys</param>
  EqualityComparer(Func<T, T, bool> equalsMethod, Func<T, int> getHashCodeMethod)
  {
    this.m_equals = equalsMethod;
    this.m_getHash = getHashCodeMethod;
  }

  /// <summary>
  /// Creates a new instance of the EqualityComparer{T,K} class by using the provided parameters
  /// </summary>
  /// <param name="equals">The function (optionally) in charge of establishing equalitty betwen to objects of type T</param>
  /// <param name="getHashCode">The function (optionally) in charge of the generation hash codes of all the elements in the keys</param>
  public static EqualityComparer<T> Create(Func<T, T, bool> equals, Func<T, int> getHashCode)
  {
    // The constructor is private, so Create is the only way to build an instance.
    return new EqualityComparer<T>(equals, getHashCode);
  }

  /// <summary>
  /// Two nulls are equal. When both arguments are T, the typed overload applies; otherwise
  /// x.Equals(y) decides.
  /// </summary>
  public bool Equals(object x, object y)
  {
    if (x == null && y == null) return true;
    if (x == null || y == null) return false;
    if (x is T && y is T) return Equals((T) x, (T) y);
    else return x.Equals(y);
  }

  public int GetHashCode(object obj)
  {
    // Null hashes to 0, which matches two nulls being treated as equal.
    if (obj == null) return 0;
    if (obj is not T asT) return obj.GetHashCode();
    else return GetHashCode(asT);
  }
  /// <summary>
  /// Method for the determining if two object of a 
  /// particular type T are equal 
  /// </summary>
  public bool Equals(T x, T y)
  {
    // Nulls are settled here, so m_equals is never called with a null argument.
    if (x == null && y == null) return true;
    if (x == null || y == null) return false;
    return m_equals != null ? m_equals(x, y) : x.Equals(y);
  }

  /// <summary>
  /// Method for the determining the hash code 
  /// of an object of type T
  /// </summary>
  public int GetHashCode(T obj)
  {
    if (obj == null) return 0;
    // m_getHash must give equal hashes to items that m_equals calls equal; null never reaches it.
    return m_getHash != null ? m_getHash(obj) : obj.GetHashCode();
  }
}
