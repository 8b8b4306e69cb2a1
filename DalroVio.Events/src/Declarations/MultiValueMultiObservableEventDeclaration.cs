using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;

using DalroVio.Events;
using DalroVio.Extensions;

namespace DalroVio.Events.Declarations
{
  /// <summary>
  /// Concrete event declaration that uses <see cref="MultiValueMultiObservableCondition"/>.
  /// </summary>
  public class MultiValueMultiObservableEventDeclaration : MultiObservableEventDeclaration<MultiValueMultiObservableCondition>
  {
    // Helper code template
    private const string m_EvaluatorHelperClassTemplate =
"using System;\r\n" +
"using System.Collections.Generic;\r\n" +
"using System.Linq;\r\n" +
"using System.Text;\r\n" +
"using System.ComponentModel;\r\n" +
"using System.Linq.Expressions;\r\n" +
"using DalroVio.Entities;\r\n" +
"using DalroVio.Entities.Components.Generic;\r\n" +
"using DalroVio.Events;\r\n" +
"using DalroVio.Extensions;\r\n" +
"using DalroVio.Audio;\r\n" +
"\r\n" +
"namespace {0}\r\n" +
"{{\r\n" +
"    public static class {1}\r\n" +
"    {{\r\n" +
"        public static Evaluate<MultiValueMultiObservableSnapshot, MultiValueMultiObservableEvaluation> CreateEvaluator()\r\n" +
"        {{\r\n" +
"            return {2};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Predicate<object> CreateEvaluableChecker()\r\n" +
"        {{\r\n" +
"            return {3};\r\n" +
"        }}\r\n" +
"    }}\r\n" +
"}}";
    // Class template
    private const string m_HelperClassTemplate =
"using System;\r\n" +
"using System.Collections.Generic;\r\n" +
"using System.Linq;\r\n" +
"using System.Text;\r\n" +
"using System.ComponentModel;\r\n" +
"using System.Linq.Expressions;\r\n" +
"using DalroVio.Entities;\r\n" +
"using DalroVio.Entities.Components.Generic;\r\n" +
"using DalroVio.Events;\r\n" +
"using DalroVio.Extensions;\r\n" +
"using DalroVio.Audio;\r\n" +
"\r\n" +
"namespace {0}\r\n" +
"{{\r\n" +
"    public static class {1}\r\n" +
"    {{\r\n" +
"        public static TryExtract<INotifyPropertyChanged> CreateExtractor()\r\n" +
"        {{\r\n" +
"            return {2};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Func<object, INotifyPropertyChanged, string, bool> CreateEventFilter()\r\n" +
"        {{\r\n" +
"            return {3};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Extract<INotifyPropertyChanged, object[]> CreateValuesExtractor()\r\n" +
"        {{\r\n" +
"            return {4};\r\n" +
"        }}\r\n" +
"    }}\r\n" +
"}}";
    // Evaluation
    private string m_Evaluator;
      
    // Value extractor
    private ReadOnlyCollection<string> m_ValueExtractors;

    /// <summary>
    /// Expression that represents the value component extraction - leave null if no value conditions are needed.
    /// By defining the value extractor, the evaluator must be defined too or the declaration will not build
    /// </summary>
    public ReadOnlyCollection<string> ValueExtractors
    {
      // Index i of this list pairs with index i of Extractors and EventFilters when building.
      get
      {
        return m_ValueExtractors;
      }
    }

    /// <summary>
    /// Expression that evaluates the component changed events to produce an event if conditions are met
    /// </summary>
    public string Evaluator
    {
      get
      {
        return m_Evaluator;
      }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public MultiValueMultiObservableEventDeclaration() : base()
    {
    }
    /// <summary>
    /// Full constructor
    /// </summary>
    /// <param name="eventId">Event ID</param>
    /// <param name="eventGroupId">Event group ID, used in parent <see cref="EventSource"/>, <see cref="EventSurveyor"/> and <see cref="Detector"/> activate/deactivate functions</param>
    /// <param name="evaluableChecker">Evaluable component checker expression, which also prevents stream evaluation if this fails - leave null to disable this</param>
    /// <param name="extractors">Evaluable component source expressions to extract a component to track component changed events</param>
    /// <param name="eventFilters">Event filters expression where the actual filtering is done tracking component changed events and so produce events that matches a specfic filter - See <see cref="MultiObservableEventDeclaration{T}.EventFilters"/> for additional information</param>
    /// <param name="valueExtractors">Value expressions to get values from evaluable components that have been tracked for component changed events.
    /// If at least one values extractor is specified the evaluator expression <paramref name="evaluator"/> must also be specified.
    /// See <see cref="ValueExtractors"/> for additional information</param>
    /// <param name="evaluator">Evaluation expression to produce an event if component changed events represents a specific condition</param>
    /// <param name="activateDelay">This defines the activation timeout - once an event is produced, it won't be activated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="deactivateDelay">This defines the deactivation timeout - once an event is deactivated, it won't be deactivated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="autoEvalautionMode">If set to anything else than <see cref="AutoEvaluationMode.Disabled"/> this declaration can be evaluated from cyclical calls. The <see cref="DelayedEventDeclaration{T}.EvaluatedCooldownCycles"/> and <see cref="DelayedEventDeclaration{T}.EvaluatingCooldownCycles"/> parameter will be ignored if this flag is set to anything but <see cref="AutoEvaluationMode.Disabled"/>. See <see cref="AutoEvaluationMode"/> for more information about this argument</param>
    public MultiValueMultiObservableEventDeclaration(string eventId, string eventGroupId, string evaluableChecker, string[] extractors, string[] eventFilters,
      string[] valueExtractors, string evaluator, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode) :
      base(eventId, eventGroupId, evaluableChecker, extractors, eventFilters, activateDelay, deactivateDelay, autoEvaluationMode)
    {
      // Store values
      m_ValueExtractors = valueExtractors == null ? null : valueExtractors.AsReadOnly();
      // Building compiles this text as the body of a return statement, so it must be a single
      // expression of the evaluator delegate type.
      m_Evaluator = evaluator;
    }

    // Read XML members
    protected override void OnReadXml(XmlReader reader, ref object state)
    {
      // Same per-node state scheme as the base class: flag and list are kept across calls, slot 2
      // holds the base state.
      bool[] _Exit;
      List<string> _ValueExtractors;

      // Check if this is the first invocation
      if (state == null)
      {
        _Exit = new bool[1];
        _ValueExtractors = new List<string>();

        state = new object[] { _Exit, _ValueExtractors, null };
      }
      else
      {
        // Restore saved states
        object[] _States = (object[])state;
        _Exit = (bool[])_States[0];
        _ValueExtractors = (List<string>)_States[1];
      }

      // Parse using base class first
      base.OnReadXml(reader, ref ((object[])state)[2]);

      // Check for elements
      if (reader.NodeType == XmlNodeType.Element)
      {
        // Empty <ValueExtractors/> clears the flag immediately because no EndElement follows it.
        if (reader.Name.Equals("ValueExtractors"))
        {
          // Check if already exit a extractor element
          if (_Exit[0] == false)
          {
            // Set flag so we know we are in a set
            _Exit[0] = true;

            if (reader.IsEmptyElement == true)
              _Exit[0] = false;
          }
        }
        else
          if (reader.Name.Equals("ValueExtractor") && _Exit[0] == true)
            _ValueExtractors.Add(reader.IsEmptyElement == false ? System.Web.HttpUtility.HtmlDecode(reader.ReadString()) : string.Empty);
          else
          {
            // An empty <Evaluator/> leaves the current evaluator unchanged.
            if (reader.Name.Equals("Evaluator"))
            {
              // Extract tuple value
              if (reader.IsEmptyElement == false)
                m_Evaluator = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
            }
          }
      }
      else
        if (reader.NodeType == XmlNodeType.EndElement)
          if (reader.Name.Equals("ValueExtractors"))
          {
            // Clear flag
            _Exit[0] = false;

            // Copy the defines list
            m_ValueExtractors = _ValueExtractors.AsReadOnly();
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
      if (m_ValueExtractors != null)
      {
        // Write elements start
        writer.WriteStartElement("ValueExtractors");

        for (int _Index = 0; _Index < m_ValueExtractors.Count; _Index++)
        {
          // Write element
          writer.WriteStartElement("ValueExtractor");
          // Null entries become empty elements so positions line up with Extractors on reload.
          writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_ValueExtractors[_Index] ?? string.Empty));
          writer.WriteEndElement();
        }

        // Write elements end
        writer.WriteEndElement();
      }

      // The evaluator is stored verbatim; only the element is skipped when the evaluator is null
      // or empty.
      if (string.IsNullOrEmpty(m_Evaluator) == false)
      {
        // Write element
        writer.WriteStartElement("Evaluator");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_Evaluator));
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Compiles the evaluator and checker into one assembly, then one assembly per extractor index;
    /// returns null with messages on any compile error or exception.
    /// </summary>
    protected override EventDefinition OnBuild(out string[] messages)
    {
      List<string> _Messages = new List<string>();

      // The extractor count drives the loop: extra event filters or value extractors beyond it are
      // never compiled, and missing ones become "null".
      int ExtractorsCount = Extractors == null ? 0 : Extractors.Count;

      var _ExtractorResult = new List<TryExtract<INotifyPropertyChanged>>();
      var _EventFilterResult = new List<Func<object, INotifyPropertyChanged, string, bool>>();
      var _ValueResult = new List<Extract<INotifyPropertyChanged, object[]>>();

      // Check elements
      if (ExtractorsCount > 0)
      {

        try
        {
          Evaluate<MultiValueMultiObservableSnapshot, MultiValueMultiObservableEvaluation> _Evaluator;
          Predicate<object> _EvaluableChecker;

          using (var _Provider = _Helper.CreateCodeProvider())
          {
            var _ClassId = Guid.NewGuid();
            // A fresh GUID gives each generated class a unique name, so repeated builds never
            // clash in name lookups.
            var _ClassName = "MultiValueMultiObservableEventDeclaration_" + _ClassId.ToString("N");

            // Test-compile helper class into an assembly from ...
            var _Result = _Provider.CompileAssemblyFromSource(_Helper.CreateCodeProviderParameters(), new string[] { string.Format(m_EvaluatorHelperClassTemplate, "Events.Definitions.MultiValue", _ClassName, m_Evaluator, EnsureValue(EvaluableChecker)) });

            // Warnings are reported in messages but do not stop the build; only errors return
            // null.
            Type _Type;

            // Check for errors
            if (_Result.Errors.HasErrors == true || _Result.Errors.HasWarnings == true)
            {
              // Add all errors
              foreach (var _Error in _Result.Errors)
                _Messages.Add(_Error.ToString());

              // Check fatal error
              if (_Result.Errors.HasErrors == true)
              {
                // Invalid build
                messages = _Messages.ToArray();

                return null;
              }
            }

            // Get compiled type
            _Type = _Result.CompiledAssembly.GetType("Events.Definitions.MultiValue." + _ClassName, true);

            // Get evaluator
            {
              // A missing method and a method returning null both end up in the same exception,
              // which the catch turns into a message.
              var _Instance = _Type.GetMethod("CreateEvaluator")?.Invoke(null, null);

              if (_Instance == null)
                throw new NullReferenceException("Can't create evaluable checker from type 'Events.Definitions.MultiValue." + _ClassName + "'");

              _Evaluator = (Evaluate<MultiValueMultiObservableSnapshot, MultiValueMultiObservableEvaluation>)_Instance;
            }

            // Get checker
            {
              var _Instance = _Type.GetMethod("CreateEvaluableChecker")?.Invoke(null, null);

              if (_Instance == null)
                throw new NullReferenceException("Can't create evaluable checker from type 'Events.Definitions.MultiValue." + _ClassName + "'");

              _EvaluableChecker = (Predicate<object>)_Instance;
            }

            // Create extractors
            for (int _Index = 0; _Index < ExtractorsCount; _Index++)
            {
              // Get new class name
              _ClassId = Guid.NewGuid();
              // Each extractor gets its own generated class, so a bad expression at one index is
              // reported with that compile's errors.
              _ClassName = "MultiValueMultiObservableEventDeclaration_" + _ClassId.ToString("N");

              // Test-compile helper class into an assembly from ...
              _Result = _Provider.CompileAssemblyFromSource(_Helper.CreateCodeProviderParameters(), new string[] { string.Format(m_HelperClassTemplate, "Events.Definitions.MultiValue", _ClassName, EnsureValue(_Index, Extractors), EnsureValue(_Index, EventFilters), EnsureValue(_Index, m_ValueExtractors)) });

              // Check for errors
              if (_Result.Errors.HasErrors == true || _Result.Errors.HasWarnings == true)
              {
                // Add all errors
                foreach (var _Error in _Result.Errors)
                  _Messages.Add(_Error.ToString());

                // Check fatal error
                if (_Result.Errors.HasErrors == true)
                {
                  // Invalid build
                  messages = _Messages.ToArray();

                  return null;
                }
              }

              // Get compiled type
              _Type = _Result.CompiledAssembly.GetType("Events.Definitions.MultiValue." + _ClassName, true);

              // Store helper methods
              _ExtractorResult.Add((TryExtract<INotifyPropertyChanged>)_Type.GetMethod("CreateExtractor")?.Invoke(null, null));
              // Extractor and filter may come out null, for example when their expression is the
              // "null" literal; only the values extractor must be non-null.
              _EventFilterResult.Add((Func<object, INotifyPropertyChanged, string, bool>)_Type.GetMethod("CreateEventFilter")?.Invoke(null, null));
              _ValueResult.Add((Extract<INotifyPropertyChanged, object[]>)(_Type.GetMethod("CreateValuesExtractor")?.Invoke(null, null) ??
                                  throw new NullReferenceException("Can't create values extractor from type 'Events.Definitions.MultiValue." + _ClassName + "'")));
            }
          }

          // Return raw event
          messages = _Messages.ToArray();
          // The three arrays hold one entry per extractor index, in declaration order.
          return new EventDefinition(EventId, EventGroupId,
            new MultiValueMultiObservableCondition(_EvaluableChecker, _ExtractorResult.ToArray(), _EventFilterResult.ToArray(), _ValueResult.ToArray(), _Evaluator, ActivateDelay, DeactivateDelay, AutoEvaluationMode));
        }
        catch (Exception E)
        {
          // Any exception from compiling, loading or casting becomes a message; the method itself
          // never throws.
          _Messages.Add("Exception thrown while building the declaration " + EventId + " (" + GetType().Name + ")" + Environment.NewLine + E);

          // Invalid build
          messages = _Messages.ToArray();

          return null;
        }
      }
      else
      {
        // With no extractors nothing is compiled at all, so evaluator and checker are not checked
        // for errors either.
        _Messages.Add("Unable to build event definition for " + EventId + " (" + GetType().Name + "), at least an extractor must be defined");

        // Invalid build
        messages = _Messages.ToArray();

        return null;
      }
    }

    // Get the expression at the given index, replacing missing or empty ones with null literal
    private string EnsureValue(int index, IList<string> values)
    {
      // Example: with 3 extractors and 1 filter, indices 1 and 2 get "null" for the filter.
      if (values != null && values.Count > index && !string.IsNullOrEmpty(values[index]))
        return values[index];

      // "null" keeps the generated return statement valid C# while leaving that delegate unset.
      return "null";
    }

    // Ensure no empty null expressions are passed, simply replace them with null literal
    private string EnsureValue(string value)
    {
      // Applied to the evaluator as well, so a missing evaluator compiles to null without failing.
      if (!string.IsNullOrEmpty(value))
        return value;

      return "null";
    }
  }
}
