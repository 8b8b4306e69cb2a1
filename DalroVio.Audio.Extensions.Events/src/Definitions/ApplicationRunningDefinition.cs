/*
 * Describes an event that tracks whether an EventsFeature is running, and exposes one shared
 * instance through Default. Its condition accepts only EventsFeature targets and reacts only to
 * "IsRunning" change notifications. It reads that flag and turns it into an evaluation with
 * Information severity whose value is the flag itself. Each observed feature gets a token that
 * adds nothing to its base type.
 */
using System;
using Armonia.Common.Events;
using DalroVio.Audio.Extensions.Events.ViewModels;
using DalroVio.Events;

namespace DalroVio.Audio.Extensions.Events.Definitions
{
	public sealed class ApplicationRunningDefinition : EventDefinition
	{
		/// <summary>
		/// Returns the single instance held by the nested holder class. Building more instances
		/// through the public constructor is still possible.
		/// </summary>
		public static ApplicationRunningDefinition Default 
        { 
            get { return Instancer._Instance; } 
        }
		
		public ApplicationRunningDefinition() : base("{8ED0EB72-5235-44fa-8408-F7D0CF774605}", EventGroupIdentifiers.ApplicationRunning, new IsRunningCondition())  
        {
            
        }

        private static class Instancer
        {
            internal static readonly ApplicationRunningDefinition _Instance = new ApplicationRunningDefinition();
        }

        private class IsRunningCondition : SingleValueObservableCondition<EventsFeature, bool>
        {
            public IsRunningCondition()
                : base(IsEventsFeature, TryGetFeature, IsRunningPropertyChanged, GetIsRunning, Evaluate, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced)
            {
            }

            protected override ObservableConditionToken<EventsFeature> CreateObservableToken(Sentry sentry, EventsFeature observable)
            {
                return new IsRunningConditionToken(sentry, this, observable);
            }

            private static bool IsEventsFeature(object target)
            {
                return target is EventsFeature;
            }

            /// <summary>
            /// The direct cast throws for a target that is not an EventsFeature, so only a null
            /// target returns false.
            /// </summary>
            private static bool TryGetFeature(object target, out EventsFeature observable)
            {
                observable = (EventsFeature)target;
                return observable != null;
            }

            /// <summary>
            /// Exact, case-sensitive match on the property name, so only the "IsRunning"
            /// notification causes the flag to be read again.
            /// </summary>
            private static bool IsRunningPropertyChanged(object obj, EventsFeature feature, string propertyName)
            {
                return propertyName.Equals("IsRunning");
            }

            private static bool GetIsRunning(EventsFeature f)
            {
                return f.IsRunning;
            }

            /// <summary>
            /// The captured flag is passed straight through as the evaluation value: true while
            /// running, false otherwise, always at Information severity.
            /// </summary>
            private static SingleValueObservableEvaluation<EventsFeature, bool> Evaluate(SingleValueObservableSnapshot<EventsFeature, bool> snapshot)
            {
                return new SingleValueObservableEvaluation<EventsFeature, bool>(snapshot, snapshot.Value, DalroVio.Events.Severity.Information);
            }
        }

        private class IsRunningConditionToken : ObservableConditionToken<EventsFeature>
        {
            public IsRunningConditionToken(Sentry sentry, IsRunningCondition condition, EventsFeature observable) : 
                    base (sentry, condition, observable)
            {
            }
        }
    }
}
