/*
 * Describes a link-lost event for remoteable entities and exposes one shared instance through
 * Default. Its condition watches the IsLinked, IsLinkActive and IsCommunicationLinkPaused
 * properties and snapshots them in that order. Evaluate uses the token's State to remember having
 * once seen an active link, so a loss is reported only after the link was seen active.
 */
using System;
using Armonia.Common.Events;
using DalroVio.Entities;
using DalroVio.Events;

namespace DalroVio.Audio.Extensions.Events.Definitions
{
    public sealed class LinkLostDefinition : EventDefinition
    {
        public static LinkLostDefinition Default
        {
            get { return Instancer._Instance; }
        }

        public LinkLostDefinition() : base("{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}", EventGroupIdentifiers.LinkLost, new IsDisconnectedCondition())
        {

        }

        private static class Instancer
        {
            internal static readonly LinkLostDefinition _Instance = new LinkLostDefinition();
        }

        private class IsDisconnectedCondition : MultiValueObservableCondition<RemoteableEntity>
        {
            public IsDisconnectedCondition()
                : base(IsRemoteableEntity, TryGetEntity, IsLinkPropertyChanged, GetLinkValues, Evaluate, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced)
            {
            }

            private static bool IsRemoteableEntity(object target)
            {
                return target is RemoteableEntity;
            }

            /// <summary>
            /// Always returns true, so any target that reaches this method is accepted, null
            /// included. A target that is not a RemoteableEntity throws at the cast.
            /// </summary>
            private static bool TryGetEntity(object target, out RemoteableEntity entity)
            {
                entity = (RemoteableEntity)target;
                return true;
            }

            private static bool IsLinkPropertyChanged(object obj, RemoteableEntity remoteable, string propertyName)
            {
                return propertyName.Equals("IsLinked") || propertyName.Equals("IsLinkActive") || propertyName.Equals("IsCommunicationLinkPaused");
            }

            private static object[] GetLinkValues(RemoteableEntity f)
            {
                return new object[] { f.IsLinked, f.IsLinkActive, f.IsCommunicationLinkPaused };
            }

            /// <summary>
            /// Values[1] holds IsLinkActive despite its local name. isLost is computed before State
            /// is latched, so the first active snapshot never counts as lost. Example: linked,
            /// active and not paused gives false with Information and sets State to true; a
            /// following snapshot that is linked, inactive and not paused gives true with Warning.
            /// While communication is paused, the value keeps Token.IsActive, but the severity
            /// still follows isLost.
            /// </summary>
            private static MultiValueObservableEvaluation<RemoteableEntity> Evaluate(MultiValueObservableSnapshot<RemoteableEntity> snapshot)
            {
                bool isLinked = (bool)snapshot.Values[0];
                bool isLinkPaused = (bool)snapshot.Values[1];
                bool isCommunicationLinkPaused = (bool)snapshot.Values[2];

                bool isLost = (isLinked && !isLinkPaused && snapshot.Token.State is bool && (bool)snapshot.Token.State);
                // Nothing here resets State to false, so once it is latched it stays set for that
                // token.
                if (isLinkPaused)
                {
                    if (isLinked)
                    {
                        snapshot.Token.State = true;
                    }
                }

                return new MultiValueObservableEvaluation<RemoteableEntity>(snapshot,
                    isCommunicationLinkPaused ? snapshot.Token.IsActive : isLost,
                    isLost ? DalroVio.Events.Severity.Warning : DalroVio.Events.Severity.Information);
            }
        }
    }
}
