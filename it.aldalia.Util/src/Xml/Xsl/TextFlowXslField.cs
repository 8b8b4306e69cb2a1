using System;
using System.ComponentModel;

namespace it.aldalia.Util.Xml.Xsl
{
  /// <summary>
  /// Definisce il tipo di campo di una sezione di testo,
  /// come se fosse espresso in Xsl.
  /// </summary>
  [Serializable()]
  public class TextFlowXslField : ITextFlowXslSectionElement, INotifyPropertyChanged
  {
    #region Private fields

    /// <summary>
    /// Il riferimento alla sezione che contiene il campo
    /// </summary>
    private TextFlowXslSection _parentSection;

    /// <summary>
    /// Il valore di testo fisso che rappresenta il campo se si scrivesse il documento
    /// in formato Xsl.
    /// </summary>
    private string _fixedValue;

    #endregion
    #region Public members

    /// <summary>
    /// Rappresenta il valore di testo che rappresenta il campo se questo fosse
    /// espresso in Xsl.
    /// </summary>
    public string FixedValue
    {
      get
      {
        return _fixedValue;
      }
      set
      {
        // Assigning FixedValue raises no PropertyChanged, so bound views are not told of the
        // change.
        _fixedValue = value;
      }
    }

    #endregion
    #region ITextFlowXslSectionElement Members

    public TextFlowXslSection ParentSection
    {
      get
      {
        return _parentSection;
      }
      set
      {
        // Assigned by the owning section's ItemAdded handler. Assigning it raises no
        // PropertyChanged.
        _parentSection = value;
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
