/*
 * Describes an event whose condition compares one extracted value of type V against a minimum and
 * a maximum threshold range, and turns that description into a working definition. The checker,
 * extractor, filter and value-extractor expressions are held as C# source text. OnBuild pastes
 * them into m_HelperClassTemplate, compiles the result at run time and calls the generated factory
 * methods to obtain the delegates. The thresholds and the activate and deactivate severities
 * travel through XML in OnWriteXml and OnReadXml. Each of these handles its own elements only
 * after the base class has handled the shared ones.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.CSharp;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Xml.Serialization;

namespace DalroVio.Events.Declarations
{
    #region Class ComparableObservableEventDeclaration

    /// <summary>
    /// The constraints limit T to objects implementing INotifyPropertyChanged and V to value types
    /// that are comparable both generically and non-generically.
    /// </summary>
    public class ComparableObservableEventDeclaration<T, V> : 
        SingleValueObservableEventDeclarationBase<T, V> 
            where T : INotifyPropertyChanged
            where V : struct, IComparable, IComparable<V>
    {
        #region Template

        /// <summary>
        /// Format string for String.Format: {0} is the namespace, {1} the unique class name, {2}
        /// and {3} the C# names of T and V, and {4} to {7} the extractor, checker, filter and
        /// value-extractor expressions, each returned verbatim from one factory method. Literal
        /// braces of the generated code are doubled so String.Format emits single braces; a single
        /// brace added here would make the format call throw.
        /// </summary>
        private const String m_HelperClassTemplate =
            @"using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Entities;
using System.Linq.Expressions;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Audio;

namespace {0}
{{
    public static class {1}
    {{
        public static TryExtract<{2}> CreateExtractor()
        {{
            return {4};
        }}

        public static Predicate<object> CreateEvaluableChecker()
        {{
            return {5};
        }}

        public static Func<object, {2}, string, bool> CreateEventFilter()
        {{
            return {6};
        }}

        public static Extract<{2}, {3}> CreateValueExtractor()
        {{
            return {7};
        }}
    }}
}}";

        #endregion

        #region Fields

        /// <summary>
        /// Severities handed to the built condition for its activated and deactivated states.
        /// </summary>
        private Severity m_ActivateSeverity;
        private Severity m_DeactivateSeverity;
        /// <summary>
        /// Threshold ranges handed to the built condition; reading XML with an empty Min or Max
        /// element leaves the matching field at the value it already had.
        /// </summary>
        private Range<V> m_MaximumThreshold;
        private Range<V> m_MinimumThreshold;

        #endregion

        #region Properties

        public Range<V> MinimumThreshold => m_MinimumThreshold;

        public Range<V> MaximumThreshold => m_MaximumThreshold;
        
        public Severity ActivateSeverity => m_ActivateSeverity;

        public Severity DeactivateSeverity => m_DeactivateSeverity;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the thresholds and severities at their default values; afterwards only OnReadXml
        /// can change them, as the fields have no setters.
        /// </summary>
        public ComparableObservableEventDeclaration() {}

        /// <summary>
        /// Constructs and initializes a new instance of object
        /// <see cref="ComparableObservableEventDeclaration&lt;T,V&gt;"/>.
        /// </summary>
        /// <param name="eventId">The event's identifier.</param>
        /// <param name="eventGroupId">The event's group identifier.</param>
        /// <param name="evaluableChecker">Expression that checks whether an
        /// <see cref="Object"/> is a <typeparamref name="T"/> object.</param>
        /// <param name="extractor">Expression that extracts an object's
        /// properties and returns them as a tuple.</param>
        /// <param name="eventFilter">Expression that takes a tuple as argument
        /// and returns a boolean indicating whether the event is to be raised.
        /// </param>
        /// <param name="valueExtractor">Expression that extracts a
        /// <typeparamref name="V"/> value from a <typeparamref name="T"/>
        /// object.</param>
        /// <param name="minimumThreshold">The value threshold above which the
        /// event is valid.</param>
        /// <param name="maximumThreshold">The value threshold below which the
        /// event is valid.</param>
        /// <param name="activateSeverity">The severity of the event when it
        /// is activated.</param>
        /// <param name="deactivateSeverity">The severity of the event when it
        /// is deactivated.</param>
        /// <param name="activateDelay">The amount of time the event has to
        /// pass in a valid state before being raised.
        /// </param>
        /// <param name="deactivateDelay">The amount of time the event has to
        /// pass in an invalid state before being cleared.</param>
        /// <param name="autoEvaluationMode">Whether the event builder will
        /// evaluate this event synchronously or asynchronously.</param>
        /// <exception cref="ArgumentNullException">Thrown when
        /// <paramref name="eventId"/> or <paramref name="eventGroupId"/>
        /// are NULL.</exception>
        public ComparableObservableEventDeclaration(String eventId,
            String eventGroupId, String evaluableChecker, String extractor,
            String eventFilter, String valueExtractor,
            Range<V> minimumThreshold, Range<V> maximumThreshold,
            Severity activateSeverity, Severity deactivateSeverity,
            TimeSpan activateDelay, TimeSpan deactivateDelay, AutoEvaluationMode autoEvaluationMode)
            : base(eventId, eventGroupId, evaluableChecker, extractor,
            eventFilter, valueExtractor, activateDelay, deactivateDelay, autoEvaluationMode)
        {
            m_MinimumThreshold = minimumThreshold;
            m_MaximumThreshold = maximumThreshold;
            m_ActivateSeverity = activateSeverity;
            m_DeactivateSeverity = deactivateSeverity;
        }

        #endregion

        #region Methods

        protected override void OnReadXml(XmlReader reader, ref Object state)
        {
            // The state object is an Object[] of two slots: slot 0 holds this class's found flags,
            // and slot 1 is passed by reference to the base so it can keep its own state across
            // calls. Flags: 0 Thresholds seen, 1 Min read, 2 Max read, 3 Severity read.
            Boolean[] bFoundArray;

            if (state == null)
            {
                bFoundArray = new bool[4];
                state = new Object[] { bFoundArray, null };
            }
            else
            {
                // Later calls reuse the array made on the first call, so the flags survive from
                // node to node.
                bFoundArray = (Boolean[])((Object[])state)[0];
            }

            // The base reads first and sees every node, including the ones handled below.
            base.OnReadXml(reader, ref ((Object[])state)[1]);

            if(reader.NodeType == XmlNodeType.Element)
            {
                // Min and Max are only accepted after a Thresholds element has been seen.
                if (reader.Name.Equals("Thresholds"))
                {
                    if (!bFoundArray[0])
                    {
                        bFoundArray[0] = true;
                    }
                }
                else if (reader.Name.Equals("Min") && bFoundArray[0])
                {
                    // A second Min element is ignored, so the first one wins.
                    if (!bFoundArray[1])
                    {
                        bFoundArray[1] = true;

                        // An empty Min element leaves m_MinimumThreshold unchanged.
                        if (!reader.IsEmptyElement)
                        {
                            // Read steps into the element's content and MoveToElement keeps the
                            // reader on an element node rather than an attribute, so the
                            // serializer starts on the serialized Range element.
                            reader.Read();
                            reader.MoveToElement();

                            XmlSerializer serializer =
                                XmlSerializerCache.Default.GetSerializer(
                                    typeof (Range<V>));
                            // A null result from Deserialize becomes an exception, which escapes
                            // ReadXml.
                            m_MinimumThreshold = (Range<V>)
                                (serializer.Deserialize(reader) ??
                                    throw new NullReferenceException(
                                        "Invalid Min threshold in xml"));
                        }
                    }
                }
                else if (reader.Name.Equals("Max") && bFoundArray[0])
                {
                    // Same handling as Min, applied to m_MaximumThreshold.
                    if (!bFoundArray[2])
                    {
                        bFoundArray[2] = true;

                        if (!reader.IsEmptyElement)
                        {
                            reader.Read();
                            reader.MoveToElement();

                            XmlSerializer serializer =
                                XmlSerializerCache.Default.GetSerializer(
                                    typeof (Range<V>));
                            m_MaximumThreshold = (Range<V>)
                                (serializer.Deserialize(reader) ??
                                    throw new NullReferenceException(
                                        "Invalid Max threshold in xml"));
                        }
                    }
                }
                else if (reader.Name.Equals("Severity") && !bFoundArray[3])
                {
                    // Only the first Severity element counts.
                    bFoundArray[3] = true;
                    // Enum.TryParse always assigns its out argument, so a missing or unparsable
                    // attribute sets the severity to its default (zero) value instead of keeping
                    // the previous one.
                    Enum.TryParse(reader["Activate"], out m_ActivateSeverity);
                    Enum.TryParse(reader["Deactivate"], out m_DeactivateSeverity);
                }
            }
        }

        protected override void OnWriteXml(XmlWriter writer)
        {
            // Base content is written first, so its nodes come before these when OnReadXml walks
            // them back.
            base.OnWriteXml(writer);

            // One cached serializer serves both ranges since they share the type Range<V>.
            XmlSerializer serializer =
                XmlSerializerCache.Default.GetSerializer(typeof (Range<V>));

            // Writes Thresholds holding Min and Max, then a Severity element with Activate and
            // Deactivate attributes, the layout OnReadXml reads back.
            writer.WriteStartElement("Thresholds");

            writer.WriteStartElement("Min");
            serializer.Serialize(writer, m_MinimumThreshold);
            writer.WriteEndElement();

            writer.WriteStartElement("Max");
            serializer.Serialize(writer, m_MaximumThreshold);
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteStartElement("Severity");
            writer.WriteAttributeString("Activate",
                m_ActivateSeverity.ToString());
            writer.WriteAttributeString("Deactivate",
                m_DeactivateSeverity.ToString());
            writer.WriteEndElement();
        }

        protected override EventDefinition OnBuild(out String[] messages)
        {
            // Collects compiler diagnostics and exception text; it is handed back through messages
            // on every path, success or failure.
            List<String> listMessages = new List<String>();

            try
            {
                // The code provider is disposed when the build ends, whether it succeeds or fails.
                using (CSharpCodeProvider codeProvider = _Helper.CreateCodeProvider())
                {
                    // A GUID in "N" format (32 hex digits, no hyphens) is a valid identifier
                    // suffix and makes each build's class name unique, so repeated builds never
                    // define the same type name.
                    String strClassName = "ComparableObservableEventDeclaration_" +
                        Guid.NewGuid().ToString("N");

                    // EnsureValue turns a null or empty expression into the literal null, so the
                    // generated method still compiles and returns null for that delegate.
                    CompilerResults output = codeProvider.CompileAssemblyFromSource(
                        _Helper.CreateCodeProviderParameters(),
                        String.Format(m_HelperClassTemplate,
                            "Events.Definitions.Comparable", strClassName,
                            typeof(T).GetCSharpFullName(), typeof(V).GetCSharpFullName(),
                            EnsureValue(Extractor), EnsureValue(EvaluableChecker), EnsureValue(EventFilter), EnsureValue(ValueExtractor)));

                    // Warnings are reported but do not stop the build; only errors return null.
                    if (output.Errors.HasErrors || output.Errors.HasWarnings)
                    {
                        foreach (CompilerError error in output.Errors)
                        {
                            listMessages.Add(error.ToString());
                        }

                        if (output.Errors.HasErrors)
                        {
                            messages = listMessages.ToArray();
                            return null;
                        }
                    }

                    // Passing true makes GetType throw if the class is absent; the catch below
                    // turns that into a message.
                    Type oHelperClass = output.CompiledAssembly.GetType(
                        "Events.Definitions.Comparable." + strClassName, true);

                    // If a factory method is not found, ?. yields null and the cast leaves a null
                    // delegate, which is passed on to the condition as is.
                    TryExtract<T> oExtractor = (TryExtract<T>)
                        oHelperClass.GetMethod("CreateExtractor")?.Invoke(null, null);

                    Predicate<Object> oEvaluableChecker = (Predicate<Object>)
                        oHelperClass.GetMethod("CreateEvaluableChecker")?.Invoke(null, null);

                    Func<Object, T, String, Boolean> oEventFilter =
                        (Func<Object, T, String, Boolean>)
                            oHelperClass.GetMethod("CreateEventFilter")?.Invoke(null, null);

                    var oValueExtractor = oHelperClass.GetMethod("CreateValueExtractor")?.Invoke(null, null);

                    // Unlike the other three, a missing value extractor stops the build through
                    // the exception handler below.
                    if (oValueExtractor == null)
                    {
                        throw new NullReferenceException("Can't create value extractor");
                    }

                    Extract<T, V> oValueExtractor2 = (Extract<T, V>)oValueExtractor;

                    messages = listMessages.ToArray();
                    // The definition carries the declaration's event ids and a condition built
                    // from the four delegates, both thresholds, both severities, the delays and
                    // the evaluation mode.
                    return new EventDefinition(EventId, EventGroupId,
                        new ComparableObservableCondition<T, V>(
                            oExtractor, oEvaluableChecker, oEventFilter, oValueExtractor2,
                            m_MinimumThreshold, m_MaximumThreshold,
                            m_ActivateSeverity, m_DeactivateSeverity, ActivateDelay, DeactivateDelay, AutoEvaluationMode));
                }
            }
            catch (Exception E)
            {
                // Any failure, including a wrong delegate cast or a missing generated type, is
                // reported with the event id and runtime type name and yields a null definition.
                listMessages.Add("Exception thrown while building the declaration " +
                    EventId + " (" + GetType().Name + ")" + Environment.NewLine +
                    E);
                messages = listMessages.ToArray();
                return null;
            }
        }

        /// <summary>
        /// Returns value when it has at least one character; for null or empty input returns the C#
        /// literal text null.
        /// </summary>
        private String EnsureValue(String value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                return value;
            }
            return "null";
        }

        #endregion
    }

    #endregion
}
