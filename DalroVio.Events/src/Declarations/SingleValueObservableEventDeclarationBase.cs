using System;
using System.ComponentModel;
using System.Xml;

namespace DalroVio.Events.Declarations
{
  /// <summary>
  /// Base of the declarations whose condition reads one value of type <typeparamref name="V"/>
  /// from a single observable of type <typeparamref name="T"/>: adds the value extractor
  /// expression to the observable declaration.
  /// </summary>
  public abstract class SingleValueObservableEventDeclarationBase<T, V> :
    ObservableEventDeclaration<SingleValueObservableCondition<T, V>, T>
    where T : INotifyPropertyChanged
  {
    // Value extractor
    private string m_ValueExtractor;

    /// <summary>
    /// Expression that extracts the <typeparamref name="V"/> value from the tracked
    /// <typeparamref name="T"/> object
    /// </summary>
    public string ValueExtractor
    {
      get
      {
        return m_ValueExtractor;
      }
    }

    protected SingleValueObservableEventDeclarationBase() : base()
    {
    }

    protected SingleValueObservableEventDeclarationBase(string eventId, string eventGroupId, string evaluableChecker, string extractor, string eventFilter,
      string valueExtractor, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode) :
      base(eventId, eventGroupId, evaluableChecker, extractor, eventFilter, activateDelay, deactivateDelay, autoEvaluationMode)
    {
      m_ValueExtractor = valueExtractor;
    }

    // Read XML members
    protected override void OnReadXml(XmlReader reader, ref object state)
    {
      base.OnReadXml(reader, ref state);

      if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("ValueExtractor"))
      {
        if (reader.IsEmptyElement == false)
          m_ValueExtractor = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
      }
    }

    // Write XML members
    protected override void OnWriteXml(XmlWriter writer)
    {
      base.OnWriteXml(writer);

      if (!string.IsNullOrEmpty(m_ValueExtractor))
      {
        writer.WriteStartElement("ValueExtractor");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_ValueExtractor));
        writer.WriteEndElement();
      }
    }
  }
}
