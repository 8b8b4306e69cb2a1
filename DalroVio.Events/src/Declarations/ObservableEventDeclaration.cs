using System;
using System.Xml;
using System.ComponentModel;

namespace DalroVio.Events.Declarations
{
  /// <summary>
  /// Base event declaration that uses an observable event
  /// </summary>
  /// <typeparam name="T">Target event condition type</typeparam>
  /// <typeparam name="V">Target event component type</typeparam>
  public abstract class ObservableEventDeclaration<T, V> :
    DelayedEventDeclaration<T>
    where T : ObservableCondition<V>
    where V : INotifyPropertyChanged
  {
    // Evaluable checker
    private string m_EvaluableChecker;
    // Event Filter
    private string m_EventFilter;
    // Extractor
    private string m_Extractor;

    /// <summary>
    /// Extractor expression used to track a component changed events source - this value can be null
    /// </summary>
    public string Extractor
    {
      // Whether a null extractor is accepted depends on the concrete condition that uses it.
      get
      {
        return m_Extractor;
      }
    }
    /// <summary>
    /// Expression that checks if the evaluable is valid or not.
    /// The stream evaluation will not be performed if this fails for the specified component.
    /// </summary>
    public string EvaluableChecker
    {
      get
      {
        return m_EvaluableChecker;
      }
    }
    /// <summary>
    /// Event filter expression that represents the conditions that need to be applied for an event to be produced
    ///   Not specifing a regex, or a null entity, means that the evaluable entity is always valid for event generation
    /// </summary>
    public string EventFilter
    {
      get
      {
        return m_EventFilter;
      }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    protected ObservableEventDeclaration() : base()
    {
    }
    /// <summary>
    /// Full constructor
    /// </summary>
    /// <param name="eventId">Event ID</param>
    /// <param name="eventGroupId">Event group ID, used in parent <see cref="EventSource"/>, <see cref="EventSurveyor"/> and <see cref="Detector"/> activate/deactivate functions</param>
    /// <param name="evaluableChecker">Evaluable component checker expression, which also prevents entity evaluation if this fails - leave null to disable this</param>
    /// <param name="extractor">Evaluable component source expressions to extract a component to track component changed events</param>
    /// <param name="eventFilter">Event filter expression where the actual filtering is done tracking component changed events and so produce events that matches a specfic filter - See <see cref="EventFilter"/> for additional information</param>
    /// <param name="activateDelay">This defines the activation timeout - once an event is produced, it won't be activated until this time has passed. Specify <see cref="TimeSpan.Zero"/> if you want no timeout</param>
    /// <param name="deactivateDelay">This defines the deactivation timeout - once an event is deactivated, it won't be deactivated until this time has passed. Specify <see cref="TimeSpan.Zero"/> if you want no timeout</param>
    /// <param name="autoEvalautionMode">If set to anything else than <see cref="AutoEvaluationMode.Disabled"/> this declaration can be evaluated from cyclical calls. The <see cref="DelayedEventDeclaration{T}.EvaluatedCooldownCycles"/> and <see cref="DelayedEventDeclaration{T}.EvaluatingCooldownCycles"/> parameter will be ignored if this flag is set to anything but <see cref="AutoEvaluationMode.Disabled"/>. See <see cref="AutoEvaluationMode"/> for more information about this argument</param>
    protected ObservableEventDeclaration(string eventId, string eventGroupId, string evaluableChecker, string extractor, string eventFilter, TimeSpan activateDelay,
      TimeSpan deactivateDelay, AutoEvaluationMode autoEvalautionMode) :
      base(eventId, eventGroupId, activateDelay, deactivateDelay, autoEvalautionMode)
    {
      // Store Data
      m_Extractor = extractor;
      // Null values are kept as they are; writing skips them and building substitutes the "null"
      // literal.
      m_EvaluableChecker = evaluableChecker;
      m_EventFilter = eventFilter;
    }

    // Read XML members
    protected override void OnReadXml(XmlReader reader, ref object state)
    {
      // Parse using base class first
      base.OnReadXml(reader, ref state);

      // Check for elements
      if (reader.NodeType == XmlNodeType.Element)
      {
        // Unlike the multi-observable form, each expression here is a single element with no
        // wrapping set, so no state is kept between calls.
        if (reader.Name.Equals("Extractor"))
        {
          // Get expression
          if (reader.IsEmptyElement == false)
            m_Extractor = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
        }
        else
          if (reader.Name.Equals("EvaluableChecker"))
          {
            // Get expression
            if (reader.IsEmptyElement == false)
              m_EvaluableChecker = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
          }
          else
            if (reader.Name.Equals("EventFilter"))
            {
              // Get expression
              if (reader.IsEmptyElement == false)
                m_EventFilter = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
            }
      }
    }

    // Write XML members
    protected override void OnWriteXml(XmlWriter writer)
    {
      // Write using base class first
      base.OnWriteXml(writer);

      // Check write
      if (!string.IsNullOrEmpty(m_Extractor))
      {
        // Write element
        writer.WriteStartElement("Extractor");
        // The text is HTML-encoded before XmlWriter escapes it again; reading uses HtmlDecode
        // after the XmlReader unescapes, so both passes must stay paired.
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_Extractor));
        writer.WriteEndElement();
      }

      // Check write
      if (!string.IsNullOrEmpty(m_EvaluableChecker))
      {
        // Write element
        writer.WriteStartElement("EvaluableChecker");
        // Only non-empty values are written, so an empty string reads back as null.
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_EvaluableChecker));
        writer.WriteEndElement();
      }

      // Check write
      if (!string.IsNullOrEmpty(m_EventFilter))
      {
        // Write element
        writer.WriteStartElement("EventFilter");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_EventFilter));
        writer.WriteEndElement();
      }
    }
  }
}
