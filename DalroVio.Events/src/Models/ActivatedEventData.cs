using DalroVio.Events.Enums;
using DalroVio.Events.Helper;

namespace DalroVio.Events.Models
{
    /// <summary>
    /// Summary of an activated event
    /// </summary>
    public sealed class ActivatedEventData
    {
        /// <summary>
        /// Event definition
        /// </summary>
        public EventDefinition Definition
        {
            get;
            private set;
        }

        /// <summary>
        /// Event token
        /// </summary>
        public ConditionToken Token
        {
            // Read through the evaluation's snapshot rather than stored here.
            get
            {
                return Snapshot.Token;
            }
        }

        /// <summary>
        /// Event snapshot.
        /// </summary>
        public Snapshot Snapshot
        {
            get
            {
                return Evaluation.Snapshot;
            }
        }

        /// <summary>
        /// Event evaluation
        /// </summary>
        public Evaluation Evaluation
        {
            get;
            private set;
        }

        /// <summary>
        /// Source description
        /// </summary>
        public string SourceString
        {
            get
            {
                // The three source descriptions are built from the sentry's Target, not its
                // SourceTarget.
                return Helper.Helper.FormatEventSource(Token.Sentry.Target);
            }
        }

        /// <summary>
        /// Event source details
        /// </summary>
        public string SourceStringDetails
        {
            get
            {
                return Helper.Helper.FormatEventSourceDetails(Token.Sentry.Target);
            }
        }

        /// <summary>
        /// Source type
        /// </summary>
        public EventType EventType
        {
            get
            {
                return Helper.Helper.FormatEventSourceType(Token.Sentry.Target);
            }
        }

        /// <summary>
        /// Event data
        /// </summary>
        public object[] Data
        {
            get
            {
                return Evaluation.GetData();
            }
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public ActivatedEventData(EventDefinition definition, Evaluation evaluation)
        {
            Definition = definition;
            Evaluation = evaluation;
        }
    }
}
