using System;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Events.Identifiers;
using DalroVio.Events.Interfaces;
using IProvideSystemMode = DalroVio.Audio.Entities.Interfaces.IProvideSystemMode;
using SystemMode = DalroVio.Audio.Entities.Enums.SystemMode;

namespace DalroVio.Audio.Windows.Definition
{
    /// <summary>
    /// Define powershare link lost error.
    /// </summary>
    public sealed class LinkLostDefinition : EventDefinition
    {
        #region Singleton

        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <value>The definition.</value>
        public static LinkLostDefinition Default => Instancer._Instance;

        /// <summary>
        /// Nested class for LinkLostDefinition.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton instance.
            /// </summary>
            internal static readonly LinkLostDefinition _Instance = new LinkLostDefinition();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkLostDefinition" /> class.
        /// </summary>
        public
        LinkLostDefinition()
        : base("{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}",
                EventGroupIdentifiers.LinkLost,
                new IsDisconnectedCondition())
        {
        }

        /// <summary>
        /// Watches IsLinked and IsLinkActive on every remoteable entity and raises an error when a
        /// linked device loses its active link.
        /// </summary>
        private class IsDisconnectedCondition : MultiValueObservableCondition<RemoteableEntity>
        {
            public
            IsDisconnectedCondition()
            : base(o => o is RemoteableEntity,
                  (object target, out RemoteableEntity entity) =>
                      {
                              // The type filter above already admits only RemoteableEntity, so
                              // this cast cannot fail.
                              entity = (RemoteableEntity)target;
                              return true;
                      },
                  (target, e, propertyName) => propertyName.Equals("IsLinked") || propertyName.Equals("IsLinkActive"),
                  e => new object[] { e.IsLinked, e.IsLinkActive },
                  snapshot =>
                      {
                              // The values arrive in the order given by the selector: index 0 is
                              // IsLinked, index 1 is IsLinkActive.
                              var connected = (bool)snapshot.Values[0];
                              var isLinkActive = (bool)snapshot.Values[1];
                              // An alarm needs the link to have been active at least once, which
                              // is recorded in the token state. A device that is linked but never
                              // became active, for example just after boot, gives no error.
                              var evaluation = connected && !isLinkActive && (snapshot.Token.State is bool && (bool)snapshot.Token.State);
                              // The flag is set only after this evaluation is computed, so the
                              // first active sample does not take part in it. Nothing here ever
                              // resets it to false.
                              if (isLinkActive && connected)
                              {
                                  snapshot.Token.State = true;
                              }

                              //max alert after boot in system mode is not active 10 s
                              return new MultiValueObservableEvaluation<RemoteableEntity>(
                                  snapshot,
                                  IoC.Get<IProvideSystemMode>().SystemMode == SystemMode.Offline ? snapshot.Token.IsActive :  evaluation,
                                  evaluation ? Severity.Error : Severity.Information);
                      },
                  TimeSpan.FromSeconds(10),
                  TimeSpan.FromSeconds(10),
                  AutoEvaluationMode.SelfTriggered)
            {
            }

            /// <summary>
            /// Create a condition specific condition token implementation.
            /// </summary>
            /// <param name="sentry">sentry to return from DP.ConditionToken.</param>
            /// <param name="observable">The observable object.</param>
            /// <returns>A condition token specific to the condition type created.</returns>
            protected override ObservableConditionToken<RemoteableEntity> CreateObservableToken(Sentry sentry, RemoteableEntity observable)
            {
                // A custom token is used so that each evaluation can also be re-requested on
                // system mode changes.
                return new LinkLostObservableConditionToken(sentry, this, observable);
            }
        }


        /// <summary>
        /// Condition token that re-evaluates the link state whenever the system mode changes,
        /// because the evaluation depends on whether the mode is Offline.
        /// </summary>
        private class LinkLostObservableConditionToken : ObservableConditionToken<RemoteableEntity>
        {
            /// <summary>
            /// Constructor based on an observable diagnostic condition and a remoteable entity.
            /// </summary>
            /// <param name="sentry">The sentry reference necessary to share the condition token instance between all events describing the same condition.</param>
            /// <param name="condition">The observable diagnostic condition.</param>
            /// <param name="observable">The remoteable entity to evaluate the condition against.</param>
            public
            LinkLostObservableConditionToken(Sentry sentry, ObservableCondition<RemoteableEntity> condition, RemoteableEntity observable)
            : base(sentry, condition, observable)
            {
                // Subscribing to the system mode provider keeps this token reachable until Dispose
                // unsubscribes.
                IoC.Get<IProvideSystemMode>().SystemModeChanged += OnSystemModeChanged;
            }

            /// <summary>
            /// Evaluate condition value.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The <see cref="EventArgsWrapper{T}"/> instance containing the event data.</param>
            private void OnSystemModeChanged(object sender, EventArgsWrapper<SystemMode> e)
            {
                // In self-triggered mode, evaluation is queued on the thread pool so the event
                // raiser does not run it.
                if (Condition.AutoEvaluationMode == AutoEvaluationMode.SelfTriggered)
                {
                    // As requested in case of SelfTriggered, requests evaluation on a task.
                    ThreadPool.QueueUserWorkItem(obj => (obj as LinkLostObservableConditionToken)?.RequestEvaluation(), this);
                    // The return stops a second, synchronous evaluation from also running.
                    return;
                }

                RequestEvaluation();
            }

            /// <summary>
            /// Releases the unmanaged resources used by the DP.Observable and optionally releases the managed resources.
            /// </summary>
            /// <param name="disposing">
            /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
            /// resources.
            /// </param>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Unsubscribing only when disposing from managed code stops the provider from
                    // holding on to a disposed token.
                    IoC.Get<IProvideSystemMode>().SystemModeChanged -= OnSystemModeChanged;
                }

                // The base call must run for both values of disposing.
                base.Dispose(disposing);
            }
        }
    }
}
#endregion
