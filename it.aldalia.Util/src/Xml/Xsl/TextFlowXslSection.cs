using System;
using it.aldalia.Util.Collection;
using System.ComponentModel;

namespace it.aldalia.Util.Xml.Xsl
{
  /// <summary>
  /// Definisce l'implementazione per una sezione di testo se si rappresentasse il
  /// testo in un documento Xsl (che è come è effettivamente rappresentato)
  /// </summary>
  [Serializable()]
  public class TextFlowXslSection : ITextFlowXslDocumentElement, INotifyPropertyChanged
  {
    /// <summary>
    /// Contiene il riferimento al documento che contiene la sezione
    /// </summary>
    private TextFlowXslDocument _parentDocument;

    /// <summary>
    /// Contiene il nome della sezione
    /// </summary>
    private string _name;

    /// <summary>
    /// Contiene la lista degli elementi (campi, condizioni ecc.) contenute nella sezione
    /// </summary>
    private ChangingBindingList<ITextFlowXslSectionElement> _elements;

    /// <summary>
    /// Rappresenta il tipo di riferimento per la condizione (se non è settato, non c'è)
    /// </summary>
    private Type _refType;

    /// <summary>
    /// Rappresenta la espressione che viene trascritta come prima condizione 
    /// per la visualizzazione dei dati della sezione
    /// </summary>
    private string _condition;

    /// <summary>
    /// Inizializzatore di default per la sezione
    /// </summary>
    public TextFlowXslSection() : this(null) { }

    /// <summary>
    /// A null refType means the section has no reference type for its condition.
    /// </summary>
    public TextFlowXslSection(Type refType)
    {
      _refType = refType;
      // These handlers keep each element's ParentSection in step with this list, as the document
      // does for sections.
      _elements = new ChangingBindingList<ITextFlowXslSectionElement>();
      _elements.ListChanging += new ListChangedEventHandler<ITextFlowXslSectionElement >(_elements_ListChanging);
      _elements.ListChanged += new ListChangedEventHandler(_elements_ListChanged);
    }

    #region Public members

    /// <summary>
    /// Rappresenta il nome della sezione
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // The setters here notify on every assignment, even when the value is unchanged.
        _name = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Name"));
      }
    }

    /// <summary>
    /// Rappresenta gli elementi utilizzati nella sezione
    /// </summary>
    public BindingList<ITextFlowXslSectionElement> Elements
    {
      // The live list is returned, so adds and removes made by callers still pass through the
      // handlers.
      get
      {
        return _elements;
      }
    }

    /// <summary>
    /// Rappresenta la tipologia di riferimento per la condizione della sezione
    /// </summary>
    public Type RefType
    {
      get
      {
        return _refType;
      }
      set
      {
        _refType = value;
        OnPropertyChanged(new PropertyChangedEventArgs("RefType"));
      }
    }

    /// <summary>
    /// Indica l'espressione XPath da mettere come condizione di inizio della sezione
    /// </summary>
    public string Condition
    {
      get
      {
        return _condition;
      }
      set
      {
        _condition = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Condition"));
      }
    }

    #endregion
    #region Elements gestion

    private void _elements_ListChanging(object sender, ListChangingEventArgs<ITextFlowXslSectionElement> e)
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
          // is only OldIndex, and if NewIndex is past OldIndex nothing is checked.
          int index = e.NewIndex != -1 ? e.NewIndex : e.OldIndex;
          int foundAt, i;
          // Each item in the range is looked for by reference, before the range and then after it.
          // An element with no match outside the range gets its ParentSection cleared. Example:
          // OldIndex 2 and NewIndex -1 search 0-1, then 3 to Count-1.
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
              _elements[i].ParentSection = null;
          }
        }
      }
    }

    private void _elements_ListChanged(object sender, ListChangedEventArgs e)
    {
      // Every added element is linked to this section. A removed element with no other copy has
      // its ParentSection cleared by the ListChanging handler.
      if (e.ListChangedType == ListChangedType.ItemAdded)
        _elements[e.NewIndex].ParentSection = this;
      // Raised for any list change, including moves and resets.
      OnPropertyChanged(new PropertyChangedEventArgs("Elements"));
    }

    #endregion
    #region ITextFlowXslDocumentElement Members

    public TextFlowXslDocument ParentDocument
    {
      get
      {
        return _parentDocument;
      }
      set
      {
        // Set by the owning document's list handlers. Assigning it raises no PropertyChanged.
        _parentDocument = value;
      }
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
