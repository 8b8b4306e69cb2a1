/*
 * An abstract WPF plugin that puts the features made by its factories onto the audio system and
 * onto every entity that implements IFeatureable. On activation each factory first tries to attach
 * to the system itself; then the plugin subscribes to the system's entity added and removed
 * events, so entities that arrive later gain features and entities that leave lose them.
 * Deactivation reverses this order: it unsubscribes first, then has each factory detach all its
 * features. Subclasses supply FeatureFactories, which is enumerated afresh on every activation,
 * deactivation and per-entity call.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Windows.Plugins;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows
{
	public abstract class FeaturePlugin : WPFPlugin
	{
		#region Public Properties

		public abstract IEnumerable<FeatureFactory> FeatureFactories { get; }

		#endregion Public Properties
		
		#region Protected Properties

		protected AudioSystem AudioSystem { get { return Host.AudioSystem; } }
		/// <summary>
		/// The cast holds because the constructor only accepts an IAudioPluginHost.
		/// </summary>
		protected new IAudioPluginHost Host { get { return (IAudioPluginHost)base.Host; } }

		#endregion Protected Properties

		#region Constructors

		protected FeaturePlugin(IAudioPluginHost host)
			: base(host)
		{
			// The base constructor has already received the host by the time this check runs.
			if (host == null)
				throw new ArgumentNullException("host");
		}

		#endregion Constructors

		#region Event Handlers

		#region Entity Management

		protected virtual void OnEntityAdded(object sender, EntityAddedEventArgs args)
		{
			var featureable = args.Entity as IFeatureable;
			if (featureable != null)
				TryAttach(featureable);
		}

		protected virtual void OnEntityRemoved(object sender, EntityRemovedEventArgs args)
		{
			var featureable = args.Entity as IFeatureable;
			if (featureable != null)
				TryDetach(featureable);
		}

		#endregion Entity Management

		#endregion Event Handlers

		#region Life Cycle

		protected override void OnActivate()
		{
			base.OnActivate();

			var system = AudioSystem;

			// Factories attach to the system before the events are hooked up, so entity events
			// only arrive once the system-level features exist.
			foreach (FeatureFactory featureFactory in FeatureFactories)
				featureFactory.TryAttachFeatureTo(system, true);

			if (system != null)
				system.EntityAdded += OnEntityAdded;

			if (system != null)
				system.EntityRemoved += OnEntityRemoved;
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();

			var system = AudioSystem;

			// Unsubscribing before detaching all features means no entity added during teardown
			// can get a new feature after the factories have cleared theirs.
			if (system != null)
				system.EntityAdded -= OnEntityAdded;

			if (system != null)
				system.EntityRemoved -= OnEntityRemoved;

			// Runs after both events are unhooked, so this is the last feature change made for
			// this activation.
			foreach (FeatureFactory featureFactory in FeatureFactories)
				featureFactory._InvokeDetachAllFeatures();
		}

		#endregion Life Cycle

		#region Feature Management

		/// <summary>
		/// Also serves as the handler for added entities; every factory is offered the entity.
		/// </summary>
		public void TryAttach(IFeatureable featureable)
		{
			foreach (FeatureFactory featureFactory in FeatureFactories)
				featureFactory.TryAttachFeatureTo(featureable, true);
		}

		public void TryDetach(IFeatureable featureable)
		{
			foreach (FeatureFactory featureFactory in FeatureFactories)
				featureFactory.TryDetachFeatureFrom(featureable, true);
		}

		#endregion Feature Management
	}
}
