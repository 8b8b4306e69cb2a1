namespace it.aldalia.Util.Collection
{
  using System;
  using System.ComponentModel;

  /// <summary>
  /// Describes a change a <see cref="ChangingBindingList{T}"/> is about to make, raised while the
  /// items concerned are still in the list. For a deletion the positions NewIndex..OldIndex are
  /// the range being removed; NewIndex is -1 when only OldIndex goes.
  /// </summary>
  [Serializable()]
  public class ListChangingEventArgs<T> : EventArgs
  {
    private ListChangedType _listChangingType;
    private int _newIndex;
    private int _oldIndex;

    public ListChangingEventArgs(ListChangedType listChangingType, int newIndex, int oldIndex)
    {
      _listChangingType = listChangingType;
      _newIndex = newIndex;
      _oldIndex = oldIndex;
    }

    public ListChangedType ListChangingType
    {
      get { return _listChangingType; }
    }

    public int NewIndex
    {
      get { return _newIndex; }
    }

    public int OldIndex
    {
      get { return _oldIndex; }
    }
  }
}
