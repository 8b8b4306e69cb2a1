/*
 * Defines the link-lost event for RemoteableEntity targets: the condition reads three link flags
 * whenever any of them changes, and raises a Warning only when a link that was once both linked
 * and active loses activity while still linked. The token's State acts as a latch that remembers
 * the link was up, so a link that never became active is not reported. Default returns one shared
 * instance.
 */
using System;
using DalroVio.Entities;
using DalroVio.Events;
using Armonia.Common.Events;


namespace DalroVio.Audio.Features.Events.Definitions
{
	public sealed class LinkLostDefinition : EventDefinition
	{
		/// <summary>
        /// Gets the definition instance.
        /// </summary>
        /// <value>The definition instance.</value>
        public static LinkLostDefinition Default
        {
            get { return Instancer._Instance; }
        }

		public LinkLostDefinition()
			: base("{3C0442F2-4B4C-4da3-B2D9-60BF06FEDF85}", EventGroupIdentifiers.LinkLost, new IsDisconnectedCondition())
		{
		}

		/// <remarks>Initializes the singleton instance only when first accessed.</remarks>
        private static class Instancer
        {
            /// <summary>
            /// Initializes the singleton instance.
            /// </summary>
           internal static readonly LinkLostDefinition _Instance = new LinkLostDefinition();
        }
		private class IsDisconnectedCondition : MultiValueObservableCondition<RemoteableEntity>
		{
			public IsDisconnectedCondition()
				: base(IsRemoteable, TryExtractEntity, IsLinkPropertyChanged, ExtractLinkValues, EvaluateSnapshot, TimeSpan.Zero, TimeSpan.Zero, AutoEvaluationMode.Forced)
			{
			}

			private static Boolean IsRemoteable(Object target)
			{
				return target is RemoteableEntity;
			}

			private static Boolean TryExtractEntity(Object target, out RemoteableEntity entity)
			{
				entity = (RemoteableEntity)target;
				// Every target reaching here is treated as extractable; the cast relies on
				// IsRemoteable having accepted it.
				return true;
			}

			private static Boolean IsLinkPropertyChanged(Object obj, RemoteableEntity remoteable, String propertyName)
			{
				return propertyName.Equals("IsLinked") || propertyName.Equals("IsLinkActive") || propertyName.Equals("IsCommunicationLinkPaused");
			}

			private static Object[] ExtractLinkValues(RemoteableEntity e)
			{
				// The order of these values fixes the indices 0 to 2 read in EvaluateSnapshot.
				return new Object[] { e.IsLinked, e.IsLinkActive, e.IsCommunicationLinkPaused };
			}

			private static MultiValueObservableEvaluation<RemoteableEntity> EvaluateSnapshot(MultiValueObservableSnapshot<RemoteableEntity> snapshot)
			{
				Boolean _IsLinked = (Boolean)snapshot.Values[0];
				Boolean _IsLinkActive = (Boolean)snapshot.Values[1];
				Boolean _IsPaused = (Boolean)snapshot.Values[2];
				// Example: linked and inactive on first sight gives false because State is still
				// unset; after a linked, active snapshot sets State to true, a later linked,
				// inactive one gives true.
				Boolean _IsDisconnected = _IsLinked && !_IsLinkActive && (snapshot.Token.State is Boolean && (Boolean)snapshot.Token.State);
				if (_IsLinkActive && _IsLinked)
				{
					snapshot.Token.State = true;
				}
				// While paused, the result keeps the token's current IsActive, yet severity still
				// follows _IsDisconnected.
				return new MultiValueObservableEvaluation<RemoteableEntity>(snapshot, _IsPaused ? snapshot.Token.IsActive : _IsDisconnected, _IsDisconnected ? Severity.Warning : Severity.None);
			}
		}
	}
}
