using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using DalroVio.Extensions;

namespace DalroVio.Events.Declarations
{
  /// <summary>
  /// Base event declaration that uses multiple event conditions.
  /// </summary>
  /// <typeparam name="T">Target event condition type</typeparam>
  public abstract class MultiObservableEventDeclaration<T> :
    DelayedEventDeclaration<T>
    where T : MultiObservableCondition
  {
    // Evaluable checker
    private string m_EvaluableChecker;

    // Event filters regex
    private ReadOnlyCollection<string> m_EventFilters;
    // Target extractors expression
    private ReadOnlyCollection<string> m_Extractors;

    /// <summary>
    /// Extractors regex that represents the condition definition
    /// <para>This can be null, which means no conditions are defined and no event will be produced</para>
    /// </summary>
    public ReadOnlyCollection<string> Extractors
    {
      get
      {
        return m_Extractors;
      }
    }
    /// <summary>
    /// Expression that checks if each evaluable is valid or not.
    /// The stream evaluation will not be performed if this fails for any specified component.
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
    ///   Not specifing a regex, or a null entry, means that event condition is ignored for that entity
    ///   An entry that is valid will be applied in sequence, an invalid one (that does not compile) is automatically ignored
    ///   If no filter are specifed, or every filter is invalid, an event will be produced every time all conditions aree met
    /// </summary>
    public ReadOnlyCollection<string> EventFilters
    {
      get
      {
        return m_EventFilters;
      }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    protected MultiObservableEventDeclaration() : base()
    {
    }
    /// <summary>
    /// Full constructor
    /// </summary>
    /// <param name="eventId">Event ID</param>
    /// <param name="eventGroupId">Event group ID, used in parent <see cref="EventSource"/>, <see cref="EventSurveyor"/> and <see cref="Detector"/> activate/deactivate functions</param>
    /// <param name="evaluableChecker">Evaluable component checker expression, which also prevents stream evaluation if this fails - leave null to disable this</param>
    /// <param name="extractors">Extractors expressions to track components changed events - see <param name="eventFilters"></param> for additional information</param>
    /// <param name="eventFilters">Event filters expression where the actual filtering is done tracking component changed events and so produce events that matches a specfic filter</param>
    /// Not specifing a regex, or a null entry, means that event condition is ignored for that entity
    /// An entry that is valid will be applied in sequence, an invalid one (that does not compile) is automatically ignored
    /// If no filter are specifed, or every filter is invalid, an event will be produced every time all conditions aree met
    /// <param name="activateDelay">This defines the activation timeout - once an event is produced, it won't be activated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="deactivateDelay">This defines the deactivation timeout - once an event is deactivated, it won't be deactivated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="autoEvalautionMode">If set to anything else than <see cref="AutoEvaluationMode.Disabled"/> this declaration can be evaluated from cyclical calls. See <see cref="AutoEvaluationMode"/> for more information about this argument</param>
    protected MultiObservableEventDeclaration(string eventId, string eventGroupId, string evaluableChecker, string[] extractors, string[] eventFilters,
      TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvalautionMode) :
      base(eventId, eventGroupId, activateDelay, deactivateDelay, autoEvalautionMode)
    {
      // Store values
      m_Extractors = extractors == null ? null : extractors.AsReadOnly();

      // The checker may stay null here; writing skips it and building replaces a null or empty
      // checker with the "null" literal.
      m_EvaluableChecker = evaluableChecker;

      m_EventFilters = eventFilters == null ? null : eventFilters.AsReadOnly();
    }

    // Read XML members
    protected override void OnReadXml(XmlReader reader, ref object state)
    {
      // OnReadXml is called once per XML node, so the open-element flags and collected lists are
      // kept in the caller's state object between calls.
      bool[] _Exit;
      List<string> _Extractors;
      List<string> _EventFilters;

      // Check if this is the first invocation
      if (state == null)
      {
        _Exit = new bool[2];
        _Extractors = new List<string>();
        _EventFilters = new List<string>();

        // Slot 3 is reserved for the base class's own state, which it creates on its first call
        // through the ref argument.
        state = new object[] { _Exit, _Extractors, _EventFilters, null };
      }
      else
      {
        // Restore saved states
        object[] _States = (object[])state;
        _Exit = (bool[])_States[0];
        _Extractors = (List<string>)_States[1];
        _EventFilters = (List<string>)_States[2];
      }

      // Parse using base class first
      base.OnReadXml(reader, ref ((object[])state)[3]);

      // Check for elements
      if (reader.NodeType == XmlNodeType.Element)
      {
        // _Exit[0] marks that reader is inside an Extractors set, so an Extractor element outside
        // a set is ignored.
        if (reader.Name.Equals("Extractors"))
        {
          // Check if already exit a extractor element
          if (_Exit[0] == false)
          {
            // Set flag so we know we are in a set
            _Exit[0] = true;

            // An empty <Extractors/> produces no EndElement node, so the flag is cleared at once
            // and m_Extractors is left as it was.
            if (reader.IsEmptyElement == true)
              _Exit[0] = false;
          }
        }
        else
          if (reader.Name.Equals("Extractor") && _Exit[0] == true)
            _Extractors.Add(reader.IsEmptyElement == false ? System.Web.HttpUtility.HtmlDecode(reader.ReadString()) : string.Empty);
          else
            if (reader.Name.Equals("EvaluableChecker"))
            {
              // Extract tuple value
              if (reader.IsEmptyElement == false)
                m_EvaluableChecker = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
            }
            else
              if (reader.Name.Equals("EventFilters"))
              {
                  // Check if already exit a filter element
                  if (_Exit[1] == false)
                  {
                    // Set flag
                    _Exit[1] = true;

                    // Same as for Extractors: an empty <EventFilters/> never reaches the
                    // EndElement branch and leaves m_EventFilters unchanged.
                    if (reader.IsEmptyElement == true)
                      _Exit[1] = false;
                  }
                }
                else
                  if (reader.Name.Equals("EventFilter") && _Exit[1] == true)
                    _EventFilters.Add(reader.IsEmptyElement == false ? System.Web.HttpUtility.HtmlDecode(reader.ReadString()) : string.Empty);
      }
      else
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          // The collected list is published only when the set closes; entries read after that
          // still go into the same list, which the exposed read-only wrapper shows.
          if (reader.Name.Equals("Extractors"))
          {
            // Clear flag
            _Exit[0] = false;

              // Copy the defines list
            m_Extractors = _Extractors.AsReadOnly();
          }
          if (reader.Name.Equals("EventFilters"))
          {
            // Clear flag
            _Exit[1] = false;

            // Copy the defines list
            m_EventFilters = _EventFilters.AsReadOnly();
          }
        }

      // Done
      return;
    }

    // Write XML members
    protected override void OnWriteXml(XmlWriter writer)
    {
      // Write using base class first
      base.OnWriteXml(writer);

      // Check write
      if (m_Extractors != null)
      {
        // Write elements start
        writer.WriteStartElement("Extractors");

        // A null entry is written as an empty element so the index of every following extractor is
        // kept on reload.
        for(int _Index = 0; _Index < m_Extractors.Count; _Index++)
        {
          // Write element
          writer.WriteStartElement("Extractor");
          writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_Extractors[_Index] ?? string.Empty));
          writer.WriteEndElement();
        }

        // Write elements end
        writer.WriteEndElement();
      }

      // A null or empty checker writes no element, so it reads back as whatever the default
      // constructor left, which is null.
      if (string.IsNullOrEmpty(m_EvaluableChecker) == false)
      {
        // Write element
        writer.WriteStartElement("EvaluableChecker");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_EvaluableChecker));
        writer.WriteEndElement();
      }

      // Check write
      if (m_EventFilters != null)
      {
        // Write elements start
        writer.WriteStartElement("EventFilters");

        // Null filters are written as empty elements; they read back as empty strings, which
        // building treats the same as null.
        for (int _Index = 0; _Index < m_EventFilters.Count; _Index++)
        {
          // Write element
          writer.WriteStartElement("EventFilter");
          writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_EventFilters[_Index] ?? string.Empty));
          writer.WriteEndElement();
        }

        // Write elements end
        writer.WriteEndElement();
      }
    }
  }
}
