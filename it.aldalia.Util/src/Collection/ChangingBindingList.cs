namespace it.aldalia.Util.Collection
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// BindingList that also raises ListChanging before items leave the list, so handlers can still
  /// read the items being removed.
  /// </summary>
  [Serializable()]
  public class ChangingBindingList<T> : BindingList<T>
  {
    [field: NonSerialized()]
    public event ListChangedEventHandler<T> ListChanging;

    protected override void RemoveItem(int index)
    {
      OnListChanging(new ListChangingEventArgs<T>(ListChangedType.ItemDeleted, -1, index));
      base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
      if (Count > 0)
        OnListChanging(new ListChangingEventArgs<T>(ListChangedType.ItemDeleted, 0, Count - 1));
      base.ClearItems();
    }

    protected virtual void OnListChanging(ListChangingEventArgs<T> e)
    {
      if (ListChanging != null)
        ListChanging(this, e);
    }
  }
}
