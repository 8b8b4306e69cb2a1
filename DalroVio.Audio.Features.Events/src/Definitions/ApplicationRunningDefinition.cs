/*
 * Defines the application-running event: its condition finds the first EventsFeature among an
 * IFeatureable target's features, re-reads IsRunning when that property changes, and reports the
 * flag itself as the evaluation result with no severity. The base condition receives five static
 * delegates in a fixed order (target filter, extractor, change filter, value reader, evaluator),
 * so they must stay consistent with one another. Default hands out one shared instance held by a
 * nested class, while the public constructor still allows separate instances.
 */
using System;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using Armonia.Common.Events;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;


namespace DalroVio.Audio.Features.Events.Definitions
{
	public sealed class ApplicationRunningDefinition : EventDefinition
	{
		/// <summary>
        /// Gets the definition instance.
        /// </summary>
        /// <value>The definition instance.</value>
        public static ApplicationRunningDefinition Default
        {
            // Every read returns the same object held by Instancer.
            get { return Instancer._Instance; }
        }

		public ApplicationRunningDefinition()
			: base("{8ED0EB72-5235-44fa-8408-F7D0CF774605}", EventGroupIdentifiers.ApplicationRunning, new IsRunningCondition())
		{
		}

		/// <remarks>Initializes the singleton instance only when first accessed.</remarks>
        private static class Instancer
        {
            /// <summary>
            /// Initializes the singleton instance.
            /// </summary>
           internal static readonly ApplicationRunningDefinition _Instance = new ApplicationRunningDefinition();
        }
		private class IsRunningCondition : SingleValueObservableCondition<EventsFeature, bool>
		{
			public IsRunningCondition()
				: base(IsFeatureable, TryExtractFeature, IsRunningPropertyChanged, ExtractIsRunning, EvaluateSnapshot, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced)
			{
			}

            /// <summary>
            /// Creates the token for an observable condition.
            /// </summary>
            /// <param name="sentry">The sentry.</param>
            /// <param name="observable">The observable item.</param>
            /// <returns>Returns the token for the observable condition.</returns>
            protected override ObservableConditionToken<EventsFeature> CreateObservableToken(Sentry sentry, EventsFeature observable)
            {
                // Each observed feature gets its own IsRunningConditionToken, which adds nothing
                // to the base token.
                return new IsRunningConditionToken(sentry, this, observable);
            }

            private static Boolean IsFeatureable(Object target)
            {
                return target is IFeatureable;
            }

            private static Boolean TryExtractFeature(Object target, out EventsFeature observable)
            {
                observable = null;
                // The direct cast throws InvalidCastException for a target that is not
                // IFeatureable, so this relies on IsFeatureable having accepted it.
                IFeatureable _Featureable = (IFeatureable)target;
                // Only the first EventsFeature is used; if there is none, observable stays null
                // and the method returns false.
                return (observable = _Featureable.Features.FirstOrDefault(f => f is EventsFeature) as EventsFeature) != null;
            }

            private static Boolean IsRunningPropertyChanged(Object obj, EventsFeature feature, String propertyName)
            {
                // Ordinal, case-sensitive match, so any property name other than IsRunning is
                // ignored.
                return propertyName.Equals("IsRunning");
            }

            private static Boolean ExtractIsRunning(EventsFeature f)
            {
                return f.IsRunning;
            }

            private static SingleValueObservableEvaluation<EventsFeature, Boolean> EvaluateSnapshot(SingleValueObservableSnapshot<EventsFeature, Boolean> snapshot)
            {
                Boolean _IsRunning = snapshot.Value;
                // A true IsRunning yields a true result and false yields false; severity is None
                // in both cases.
                return new SingleValueObservableEvaluation<EventsFeature, Boolean>(snapshot, _IsRunning, Severity.None);
            }
		}

		/// <summary>
        /// Represents the observable condition token for a single observable.
        /// </summary>
        private class IsRunningConditionToken : ObservableConditionToken<EventsFeature>
        {
            public IsRunningConditionToken(Sentry sentry, IsRunningCondition condition, EventsFeature observable)
                : base(sentry, condition, observable)
            {
            }
        }

	}
}
