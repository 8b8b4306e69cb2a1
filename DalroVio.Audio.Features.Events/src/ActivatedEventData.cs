/*
 * Pairs an event definition with the evaluation that triggered it. The constructor fixes
 * Definition and Evaluation. Token, Snapshot, SourceString and Data are re-read from Evaluation on
 * every access, so they follow whatever that object currently holds.
 */
using DalroVio.Events;
using DalroVio.Events.Logging;
namespace DalroVio.Audio.Features.Events
{
	public sealed class ActivatedEventData
    {
        public EventDefinition Definition
		{
            get;
			private set;
		}
		public ConditionToken Token
		{
			get
			{
				// This goes through Snapshot, so a null Evaluation makes it throw.
				return this.Snapshot.Token;
			}
		}
		public Snapshot Snapshot
        {
			get
			{
				return this.Evaluation.Snapshot;
			}
		}
		public Evaluation Evaluation
		{
			get;
			private set;
		}
		public string SourceString
		{
			get
			{
				return DalroVio.Events.Helper.Helper.FormatEventSource(this.Token.Sentry.Target);
            }
		}
		/// <summary>
        /// Gets the data values associated with the current evaluation
		/// </summary>
		public object[] Data
		{
			get
			{
				return this.Evaluation.GetData();
            }
    }
        public ActivatedEventData(EventDefinition definition, Evaluation evaluation)
        {
            this.Definition = definition;
            this.Evaluation = evaluation;
        }
    }
}
