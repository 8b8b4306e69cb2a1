namespace it.aldalia.Util.Collection
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;

  /// <summary>
  /// Compares two items by the value of one property, in the given direction; a null value sorts
  /// before any other.
  /// </summary>
  public class PropertyComparer<T> : IComparer<T>
  {
    private PropertyDescriptor _property;
    private ListSortDirection _direction;

    public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
    {
      _property = property;
      _direction = direction;
    }

    public int Compare(T x, T y)
    {
      int result = Comparer.Default.Compare(_property.GetValue(x), _property.GetValue(y));
      return _direction == ListSortDirection.Ascending ? result : -result;
    }
  }
}
