namespace DalroVio.Audio.Entities.Features
{
	using DalroVio.Entities;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Implements a component container that holds features.
	/// </summary>
	public abstract class FeatureableComponentContainer :
		ComponentContainer,
		IFeatureable
	{
		#region IFeatureable Implementation

		/// <summary>
		/// Explicit implementation, so subclasses customise the children through
		/// GetFeatureableChildren.
		/// </summary>
		IEnumerable<IFeatureable> IFeatureable.FeatureableChildren { get { return GetFeatureableChildren(); } }

		/// <inheritdoc/>
		public FeatureCollection Features { get; private set; }

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FeatureableComponentContainer"/> class.
		/// </summary>
		protected FeatureableComponentContainer()
		{
			// Created with this container as owner, so features exist before any subclass
			// constructor runs.
			Features = new FeatureCollection(this);
		}

		/// <summary>
		/// Gets the feature-able child components.
		/// </summary>
		/// <returns>THe feature-able child components.</returns>
		protected virtual IEnumerable<IFeatureable> GetFeatureableChildren()
		{
			// Only direct children that implement IFeatureable are returned.
			return GetChildren().OfType<IFeatureable>();
		}

		/// <inheritdoc />
		protected override void DisposeComponents()
		{
			// Features are disposed before the base container disposes its components.
			foreach (var f in Features)
			{
				f.Dispose();
			}

			base.DisposeComponents();
		}
	}

	/// <inheritdoc />
	public class FeatureableDynamicComponentContainer : DynamicComponentContainer, IFeatureable
	{
		#region Implementation of IFeatureable

		IEnumerable<IFeatureable> IFeatureable.FeatureableChildren => GetFeatureableChildren();
		public FeatureCollection Features { get; private set; }

		#endregion

		/// <summary>
		/// Protected constructor on a non-abstract class, so only subclasses can create instances.
		/// </summary>
		protected FeatureableDynamicComponentContainer(
			IComponentContainer parent = null,
			string name = null,
			string description = null)
			: base(parent, name, description)
		{
			Features = new FeatureCollection(this);
		}

		/// <summary>
		/// Gets the feature-able child components.
		/// </summary>
		/// <returns>THe feature-able child components.</returns>
		protected virtual IEnumerable<IFeatureable> GetFeatureableChildren()
		{
			return GetChildren().OfType<IFeatureable>();
		}

		/// <inheritdoc />
		protected override void DisposeComponents()
		{
			// Same order as the static container: features first, then components.
			foreach (var f in Features)
			{
				f.Dispose();
			}

			base.DisposeComponents();
		}
	}
}
