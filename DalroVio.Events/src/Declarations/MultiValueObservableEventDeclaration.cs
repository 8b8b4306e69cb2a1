using System;
using System.Collections.Generic;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml;
using System.ComponentModel;

using DalroVio.Extensions;

namespace DalroVio.Events.Declarations
{
  /// <summary>
  /// Concrete event declaration that uses <see cref="MultiValueObservableCondition{T}"/>.
  /// </summary>
  /// <typeparam name="T">Event component type where this declaration acts on</typeparam>
  public class MultiValueObservableEventDeclaration<T> : ObservableEventDeclaration<MultiValueObservableCondition<T>, T>
    where T : INotifyPropertyChanged
  {
    // Helper code template
    private const string m_HelperClassTemplate =
"using System;\r\n" +
"using System.Collections.Generic;\r\n" +
"using System.Linq;\r\n" +
"using System.Text;\r\n" +
"using DalroVio.Entities;\r\n" +
"using System.Linq.Expressions;\r\n" +
"using DalroVio.Entities.Components.Generic;\r\n" +
"using DalroVio.Events;\r\n" +
"using DalroVio.Extensions;\r\n" +
"using DalroVio.Audio;\r\n" +
"\r\n" +
"namespace {0}\r\n" +
"{{\r\n" +
"    public static class {1}\r\n" +
"    {{\r\n" +
"        public static TryExtract<{2}> CreateExtractor()\r\n" +
"        {{\r\n" +
"            return {4};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Predicate<object> CreateEvaluableChecker()\r\n" +
"        {{\r\n" +
"            return {5};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Func<object, {2}, string, bool> CreateEventFilter()\r\n" +
"        {{\r\n" +
"            return {6};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Extract<{2}, {3}> CreateValueExtractor()\r\n" +
"        {{\r\n" +
"            return {7};\r\n" +
"        }}\r\n" +
"\r\n" +
"        public static Evaluate<MultiValueObservableSnapshot<{2}>, MultiValueObservableEvaluation<{2}>> CreateEvaluator()\r\n" +
"        {{\r\n" +
"            return {8};\r\n" +
"        }}\r\n" +
"    }}\r\n" +
"}}";
    // Evaluator
    private string m_Evaluator;
    // Value extractor
    private string m_ValueExtractor;

    /// <summary>
    /// Expression that represents the value component value extractor used for the tracked component - leave null if no value conditions are needed.
    /// By defining the value extractor, the evaluator must be defined too or the declaration will not build
    /// </summary>
    public string ValueExtractor
    {
      // Compiled as the body of CreateValueExtractor; it must produce an Extract delegate from the
      // component to object[].
      get
      {
        return m_ValueExtractor;
      }
    }

    /// <summary>
    /// Expression that evaluates the component changed events and the value extracted from the tracked component
    /// </summary>
    public string Evaluator
    {
      // Must not be null or empty at build time, because a null evaluator makes the build fail.
      get
      {
        return m_Evaluator;
      }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public MultiValueObservableEventDeclaration() : this(string.Empty, string.Empty, null, null, null, null, null, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Disabled)
    {

    }
    /// <summary>
    /// Full constructor
    /// </summary>
    /// <param name="eventId">Event ID</param>
    /// <param name="eventGroupId">Event group ID, used in parent <see cref="EventSource"/>, <see cref="EventSurveyor"/> and <see cref="Detector"/> activate/deactivate functions</param>
    /// <param name="evaluableChecker">Evaluable component checker expression, which also prevents entity evaluation if this fails - leave null to disable this</param>
    /// <param name="extractor">Evaluable component source expressions to extract a component to track component changed events</param>
    /// <param name="eventFilter">Event filter expression where the actual filtering is done tracking component changed events and so produce events that matches a specfic filter - See <see cref="ObservableEventDeclaration{T1, T2}.EventFilter"/> for additional information</param>
    /// <param name="valueExtractor">Value extraction expression to get a value from a tracked component when
    /// component changed events represents a specific condition defined from <paramref name="eventFilter"/> expression
    /// <para>If this parameter is null or empty will be treated as "null" literal, but the evaluator must be defined too.
    /// Specifing here a valid extractor without an <paramref name="evaluator"/> will result in a build failure</para>
    /// </param>
    /// <param name="evaluator">Evaluation expression to produce an event if component changed events represents a specific condition</param>
    /// <param name="activateDelay">This defines the activation timeout - once an event is produced, it won't be activated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="deactivateDelay">This defines the deactivation timeout - once an event is deactivated, it won't be deactivated until this time has passed. Specify zero if you want no timeout</param>
    /// <param name="autoEvaluationMode">If set to anything else than <see cref="AutoEvaluationMode.Disabled"/> this declaration can be evaluated from cyclical calls. The <see cref="DelayedEventDeclaration{T}.EvaluatedCooldownCycles"/> and <see cref="DelayedEventDeclaration{T}.EvaluatingCooldownCycles"/> parameter will be ignored if this flag is set to anything but <see cref="AutoEvaluationMode.Disabled"/>. See <see cref="AutoEvaluationMode"/> for more information about this argument</param>
    public MultiValueObservableEventDeclaration(string eventId, string eventGroupId, string evaluableChecker, string extractor, string eventFilter,
      string valueExtractor, string evaluator, TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode) :
      base(eventId, eventGroupId, evaluableChecker, extractor, eventFilter, activateDelay, deactivateDelay, autoEvaluationMode)
    {
      // Store values
      m_ValueExtractor = valueExtractor;
      // Both values stay null when the default constructor is used, so a deserialized declaration
      // builds from what the XML supplies.
      m_Evaluator = evaluator;
    }

    // Read XML members
    protected override void OnReadXml(XmlReader reader, ref object state)
    {
      // Only one flag is kept; slot 1 of the state array holds the base state.
      bool[] _Exit;

      // Check if this is the first invocation
      if (state == null)
      {
        _Exit = new bool[1];

        state = new object[] { _Exit, null };
      }
      else
      {
        // Restore saved states
        object[] _States = (object[])state;
        _Exit = (bool[])_States[0];
      }

      // Parse using base class first
      base.OnReadXml(reader, ref ((object[])state)[1]);

      // Check for elements
      if (reader.NodeType == XmlNodeType.Element)
      {
        // The flag is set on the first ValueExtractor and never cleared here, so only the first
        // element is read and later ones are ignored.
        if (reader.Name.Equals("ValueExtractor"))
        {
          // Check if already exit an element
          if (_Exit[0] == false)
          {
            // Set flag so we know we are in a set
            _Exit[0] = true;

            if (reader.IsEmptyElement == false)
              m_ValueExtractor = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
          }
        }
        else
          if (reader.Name.Equals("Evaluator"))
          {
            // Get expression
            if (reader.IsEmptyElement == false)
              m_Evaluator = System.Web.HttpUtility.HtmlDecode(reader.ReadString());
          }
      }
    }

    // Write XML members
    protected override void OnWriteXml(XmlWriter writer)
    {
      // Write using base class first
      base.OnWriteXml(writer);

      // Check write
      if (!string.IsNullOrEmpty(m_ValueExtractor))
      {
        // Write element
        writer.WriteStartElement("ValueExtractor");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_ValueExtractor));
        writer.WriteEndElement();
      }

      // Check write
      if (!string.IsNullOrEmpty(m_Evaluator))
      {
        // Write element
        writer.WriteStartElement("Evaluator");
        writer.WriteString(System.Web.HttpUtility.HtmlEncode(m_Evaluator));
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Compiles all five expressions into one generated class; the value extractor and the
    /// evaluator must be non-null, the others may be null.
    /// </summary>
    protected override EventDefinition OnBuild(out string[] messages)
    {
      List<string> _Messages = new List<string>();

      try
      {
        using (var _Provider = _Helper.CreateCodeProvider())
        {
          var _ClassId = Guid.NewGuid();
          // A unique class name per build keeps the type lookup below pointed at this compile's
          // class.
          var _ClassName = "MultiValueObservableEventDeclaration_" + _ClassId.ToString("N");

          // Test-compile helper class into an assembly from ...
          var _Result = _Provider.CompileAssemblyFromSource(_Helper.CreateCodeProviderParameters(), new string[] { string.Format(m_HelperClassTemplate, "Events.Definitions.MultiValue", _ClassName, typeof(T).GetCSharpFullName(), typeof(object[]), EnsureValue(Extractor), EnsureValue(EvaluableChecker), EnsureValue(EventFilter), EnsureValue(ValueExtractor), EnsureValue(m_Evaluator)) });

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
          var _Type = _Result.CompiledAssembly.GetType("Events.Definitions.MultiValue." + _ClassName, true);

          // Store condition
          TryExtract<T> _Extractor = (TryExtract<T>)_Type.GetMethod("CreateExtractor")?.Invoke(null, null);
          // Checker and filter are allowed to be null, meaning no check and no filtering.
          Predicate<object> _EvaluableChecker = (Predicate<object>)_Type.GetMethod("CreateEvaluableChecker")?.Invoke(null, null);
          Func<object, T, string, bool> _EventFilter = (Func<object, T, string, bool>)_Type.GetMethod("CreateEventFilter")?.Invoke(null, null);
          // The generated method returns a non-null value only if the expression is set, so a
          // missing value extractor turns into a build failure here.
          Extract<T, object[]> _ValueExtractor = (Extract<T, object[]>)(_Type.GetMethod("CreateValueExtractor")?.Invoke(null, null) ??
            throw new NullReferenceException("Can't create value extractor from 'Events.Definitions.MultiValue." + _ClassName + "'"));
          Evaluate<MultiValueObservableSnapshot<T>, MultiValueObservableEvaluation<T>> _Evaluator = (Evaluate<MultiValueObservableSnapshot<T>, MultiValueObservableEvaluation<T>>)(_Type.GetMethod("CreateEvaluator")?.Invoke(null, null) ??
            throw new NullReferenceException("Can't create evaluator from 'Events.Definitions.MultiValue." + _ClassName + "'"));

          // Return raw event
          messages = _Messages.ToArray();
          return new EventDefinition(EventId, EventGroupId,
            new MultiValueObservableCondition<T>(_EvaluableChecker, _Extractor, _EventFilter, _ValueExtractor, _Evaluator, ActivateDelay, DeactivateDelay, AutoEvaluationMode));
        }
      }
      catch (Exception E)
      {
        // Exceptions from compilation, type loading or casts are turned into messages, so callers
        // only ever see a null definition.
        _Messages.Add("Exception thrown while building the declaration " + EventId + " (" + GetType().Name + ")" + Environment.NewLine + E);

        // Invalid build
        messages = _Messages.ToArray();

        return null;
      }
    }

    // Ensure no empty null expressions are passed, simply replace them with null literal
    private string EnsureValue(string value)
    {
      // Empty strings are treated like null so the template always contains a valid expression.
      if (!string.IsNullOrEmpty(value))
        return value;

      return "null";
    }
  }
}
