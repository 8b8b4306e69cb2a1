using System;
using it.aldalia.Util.Collection;
using System.ComponentModel;
using System.Xml;
using System.Xml.Xsl;

namespace it.aldalia.Util.Xml.Xsl
{
  /// <summary>
  /// Definisce un documento Xsl che rappresenta il flusso delle sezioni del testo.
  /// </summary>
  [Serializable()]
  public class TextFlowXslDocument : INotifyPropertyChanged
  {
    private ChangingBindingList<ITextFlowXslDocumentElement> _elements;

    private ChangingBindingList<Type> _types;

    /// <summary>
    /// A null refType is passed, so a new section starts with no reference type for its condition.
    /// </summary>
    public TextFlowXslDocument()
    {
      _elements = new ChangingBindingList<ITextFlowXslDocumentElement>();
      // Removals go through the ListChanging handler, and additions through the ListChanged
      // handler that sets each item's ParentDocument.
      _elements.ListChanging += new ListChangedEventHandler<ITextFlowXslDocumentElement >(_elements_ListChanging);
      _elements.ListChanged += new ListChangedEventHandler(_elements_ListChanged);
      // Types hold no parent link, so only ListChanged is handled for them.
      _types = new ChangingBindingList<Type>();
      _types.ListChanged += new ListChangedEventHandler(_types_ListChanged);
    }

    #region Public members

    /// <summary>
    /// Restituisce la lista degli elementi contenuti nel documento Xsl
    /// </summary>
    public BindingList<ITextFlowXslDocumentElement> Elements
    {
      get
      {
        return _elements;
      }
    }

    /// <summary>
    /// Restituisce la lista dei tipi utilizzati all'interno delle sezioni di testo
    /// </summary>
    public BindingList<Type> Types
    {
      get
      {
        return _types;
      }
    }

    #endregion
    #region Elements gestion

    private void _elements_ListChanging(object sender, ListChangingEventArgs<ITextFlowXslDocumentElement> e)
    {
      //Quando si sta cancellando un elemento, verifica se esso non è contenuto già
      //anche all'interno degli item che ancora compongono la lista: se sì, vuol dire
      //che l'elemento è un doppione e non ha un padre documento: la cosa si verifica
      //quando si effetuano operazioni di spostamento in una lista bindata
      if (e.ListChangingType == ListChangedType.ItemDeleted)
      {
        if (e.OldIndex != -1)
        {
          // Positions index to OldIndex form the range being removed. With NewIndex -1 the range
          // is only OldIndex, and if NewIndex is past OldIndex the loop does not run.
          int index = e.NewIndex != -1 ? e.NewIndex : e.OldIndex;
          int foundAt, i;
          // Each item in the range is looked for by reference, first before the range and then
          // after it. An item with no match outside the range gets its ParentDocument cleared. Example: OldIndex
          // 3 and NewIndex -1 search positions 0-2, then 4 to Count-1.
          for (i = index; i <= e.OldIndex; i++)
          {
            for (foundAt = 0; foundAt < index; foundAt++)
            {
              if (_elements[foundAt] == _elements[i])
                break;
            }
            if (foundAt == index)
            {
              foundAt = e.OldIndex + 1;
              for (; foundAt < _elements.Count; foundAt++)
              {
                if (_elements[foundAt] == _elements[i])
                  break;
              }
            }
            // foundAt equals Count only when neither search matched.
            if (foundAt == _elements.Count)
              _elements[i].ParentDocument = null;
          }
        }
      }
    }

    private void _elements_ListChanged(object sender, ListChangedEventArgs e)
    {
      // Every added item is linked to this document. A removed item with no other copy in the list
      // has its ParentDocument cleared by the ListChanging handler.
      if (e.ListChangedType == ListChangedType.ItemAdded)
      {
        _elements[e.NewIndex].ParentDocument = this;
      }
      // Raised for every kind of list change, so bound screens also refresh on moves and resets.
      OnPropertyChanged(new PropertyChangedEventArgs("Elements"));
    }

    #endregion

    #region Types gestion

    private void _types_ListChanged(object sender, ListChangedEventArgs e)
    {
      OnPropertyChanged(new PropertyChangedEventArgs("Types"));
    }

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }

    #endregion
  }
}
