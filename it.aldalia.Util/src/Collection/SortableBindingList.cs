/*
 * Adds sorting by one property to a BindingList: ApplySortCore sorts the wrapped list in place
 * with a PropertyComparer, stores the property and direction for the Sort*Core getters, and raises
 * a Reset.
 */
namespace it.aldalia.Util.Collection
{
  using System;
  using System.Collections.Generic;
  using System.Collections;
  using System.ComponentModel;

  //Declaration of a basic generic sortable list
  public class SortableBindingList<T> : BindingList<T>
  {
    #region Private fields

    /// <summary>
    /// True only after a sort has actually run; RemoveSortCore clears it but leaves the items in
    /// their sorted order.
    /// </summary>
    private bool _isSorted;
    private PropertyDescriptor _sortProperty;
    private ListSortDirection _sortDirection;

    #endregion

    #region Public members

    public SortableBindingList()
    {
    }
    
    public SortableBindingList(IList<T> collection) : base(collection)
    {
    }

    protected override bool SupportsSortingCore
    {
      get { return true; }
    }

    protected override ListSortDirection SortDirectionCore
    {
      get { return _sortDirection; }
    }

    protected override PropertyDescriptor SortPropertyCore
    {
      get { return _sortProperty; }
    }

    protected override bool IsSortedCore
    {
      get { return _isSorted; }
    }

    protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
    {
      // Sorting needs the wrapped list to be a List<T>; a list of another type passed to the
      // constructor is left unsorted, with _isSorted false.
      List<T> listRef = this.Items as List<T>;
      if (listRef != null)
      {
        PropertyComparer<T> pc = new PropertyComparer<T>(property, direction);
        listRef.Sort(pc);
        _isSorted = true;
      }
      else
      {
        _isSorted = false;
      }

      _sortProperty = property;
      _sortDirection = direction;

      // Reset with index -1 makes bound controls reread every item, since any position may have
      // changed.
      this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    protected override void RemoveSortCore()
    {
      _isSorted = false;
      this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    #endregion
  }
}
