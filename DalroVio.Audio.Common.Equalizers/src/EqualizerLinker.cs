using DalroVio.Audio.Common.Equalizers.Interfaces;
using IDualRaisedCosineShelfFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IDualRaisedCosineShelfFilter;
using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;
using IFilter = DalroVio.Audio.Common.Equalizers.Interfaces.IFilter;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.BaseImplementations;
using DalroVio.Entities.Components;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers
{
	/// <summary>
	/// This class is responsible for brilding a relation between multiple equalizers.
	/// It can be used to keep in sync target, xover, subGeq, ... a group of layers, filters together.
	/// </summary>
	public class EqualizerLinker : DisposableBase
	{
		/// <summary>
		/// This property can be used on ctro
		/// Synchronize everything or only filters
		/// </summary>
		public bool SynchOnlyFilters { get; set; }

		/// <summary>
		/// Always valid, because the constructor rejects an empty array; throws after dispose,
		/// since Equalizers is then null.
		/// </summary>
		public IEqualizer FirstEqualizer
		{
			get { return Equalizers[0]; }
		}

		/// <summary>
		/// The linked equalizers.
		/// </summary>
		public IEqualizer[] Equalizers { get; private set; }

		/// <summary>
		/// Unique id of this linker.
		/// </summary>
		private Guid m_id;

		/// <summary>
		/// Prevent recursion, when engaing an filter it will raise 'PropertyChanged'. 
		/// That means, when sync wants to sync the signal that is raised localy filter is trying to sync a pont agian.
		/// </summary>
		private bool m_isSynching = false;

		/// <summary>
		/// Create an new connector.
		/// </summary>
		/// <param name="equalizers"></param>
		/// <exception cref="ArgumentException"></exception>
		public EqualizerLinker(params IEqualizer[] equalizers)
		{
			if (equalizers.Length == 0)
			{
				throw new ArgumentException("Cannot be empty", nameof(equalizers));
			}

			Equalizers = equalizers;
			SynchOnlyFilters = true;
			// With a single equalizer there is nothing to keep in step, so no handlers are
			// attached; Detach on dispose then removes handlers that were never added, which is
			// harmless for events.
			if (equalizers.Length > 1)
			{
				//attach the events.
				Attach(Equalizers);
			}

			m_id = Guid.NewGuid();
		}

		/// <summary>
		/// Filter kind has been changed (bypass), sync.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ICrossoverFilter.Kind))
			{
				SyncEqualizers(getEqualizer(sender));
			}
		}

		/// <summary>
		/// filter property has been changed, sync.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FilterProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(DalroVio.Entities.Components.Generic.IEditableComponent<object>.EditableState))
			{
				SyncEqualizers(getEqualizer(sender));
			}
		}

		/// <summary>
		/// Filters collection change. Detch/attach accordingly or sync.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Filters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// if no new and no old, find _any_ filter and use the equalizer from there
			IFilter? filter = null;
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems.OfType<IFilter>())
				{
					filter = item;
					DetachFilter(item);
				}
			}
			if (e.NewItems != null)
			{
				foreach (var item in e.NewItems.OfType<IFilter>())
				{
					filter = item;
					AttachFilter(item);
				}
			}

			// A move or reset event can carry neither old nor new filters; then the collection
			// itself is scanned for any filter to learn which equalizer changed. An empty
			// collection gives no source and nothing is synced.
			if (filter == null)
			{
				// try the sender
				var enumerable = sender as System.Collections.IEnumerable;
				if (enumerable == null) return;
				filter = enumerable.OfType<IFilter>().FirstOrDefault();
				if (filter == null) return;   // no luck, abort
			}
			// When both old and new items exist, the last new filter wins, but all of them belong
			// to the same layer, so the equalizer is the same.
			SyncEqualizers(filter.Layer.Equalizer);
		}

		/// <summary>
		/// Layer collection has been changed. Attach/Detach or sync.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems.OfType<ILayer>())
				{
					DetachLayer(item);
				}
			}
			if (e.NewItems != null)
			{
				foreach (var item in e.NewItems.OfType<ILayer>())
				{
					AttachLayer(item);
				}
			}

			// Layers are attached or detached first so events from new layers are caught; the
			// source equalizer is then found through the first layer left in the collection, so
			// removing the last layer syncs nothing.
			var enumerable = sender as System.Collections.IEnumerable;
			if (enumerable == null) return;
			var layer = enumerable.OfType<ILayer>().FirstOrDefault();
			if (layer == null) return;
			SyncEqualizers(layer.Equalizer);
		}

		/// <summary>
		/// A equalizer specific component changed (for example stereo to mono)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EqComponent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Gain and delay stay attached even when only filters are synced; the flag is checked
			// on every event, so it can be switched at runtime without reattaching.
			if (SynchOnlyFilters)
			{
				return;
			}

			if (e.PropertyName == nameof(DalroVio.Entities.Components.Generic.IEditableComponent<object>.EditableState))
			{
				SyncEqualizers(getEqualizer(sender));
			}
		}

		/// <summary>
		/// Get an equliazer based on a generic source.
		/// </summary>
		/// <param name="sender"></param>
		/// <returns></returns>
		private IEqualizer? getEqualizer(object sender)
		{
			// Filter and equalizer settings are components; their Container leads back to the
			// owning filter or equalizer. Gain and delay components whose container is neither are
			// matched by reference against each linked equalizer's ProvideGain and ProvideDelay.
			var comp = sender as DalroVio.Entities.Components.IComponent;
			if (comp != null)
			{
				sender = comp.Container;
			}

			var filter = sender as IFilter;
			if (filter != null)
			{
				return filter.Layer.Equalizer;
			}

			var eq = sender as IEqualizer;
			if (eq != null)
			{
				return eq;
			}

			if (comp != null)
			{
				foreach (var eqOfInt in Equalizers)
				{
					var provideGain = eqOfInt as IProvideGain;
					if (provideGain != null && provideGain.ProvideGain == comp)
					{
						return eqOfInt;
					}

					var provideDelay = eqOfInt as IProvideDelay;
					if (provideDelay != null && provideDelay.ProvideDelay == comp)
					{
						return eqOfInt;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Attach events.
		/// </summary>
		/// <param name="equalizers"></param>
		protected void Attach(IEqualizer[] equalizers)
		{
			foreach (var item in equalizers)
			{
				AttachEqualizer(item);
			}
		}

		/// <summary>
		/// Attach an equalizer.
		/// </summary>
		/// <param name="equalizer"></param>
		protected void AttachEqualizer(IEqualizer equalizer)
		{
			foreach (var lay in equalizer.Layers)
			{
				AttachLayer(lay);
			}
			// Existing layers are attached before the collection handler, so a layer is never
			// attached twice through both paths while building up.
			equalizer.Layers.CollectionChanged += Layers_CollectionChanged;

			var provideEqGain = equalizer as IProvideGain;
			if (provideEqGain != null)
			{
				provideEqGain.ProvideGain.PropertyChanged += EqComponent_PropertyChanged;
			}
			var provideEqDelay = equalizer as IProvideDelay;
			// ProvideDelay may be null on some equalizers, unlike ProvideGain which is used
			// without a check.
			if (provideEqDelay?.ProvideDelay != null)
			{
				provideEqDelay.ProvideDelay.PropertyChanged += EqComponent_PropertyChanged;
			}
		}

		/// <summary>
		/// Attach a filter.
		/// </summary>
		/// <param name="filter"></param>
		protected void AttachFilter(IFilter filter)
		{
			// Kind changes (bypass) come from the filter itself; every other setting is a separate
			// property object whose EditableState is watched. The set of settings here must match
			// DetachFilter exactly, or handlers stay behind and keep the filter alive.
			filter.PropertyChanged += filter_PropertyChanged;

			var eqFilter = filter as IEqualizerFilter;
			if (eqFilter != null)
			{
				eqFilter.Enable.PropertyChanged += FilterProperty_PropertyChanged;
				eqFilter.Frequency.PropertyChanged += FilterProperty_PropertyChanged;
				eqFilter.Slope.PropertyChanged += FilterProperty_PropertyChanged;
			}

			var eqParam = filter as IParametricFilter;
			if (eqParam != null)
			{
				eqParam.Gain.PropertyChanged += FilterProperty_PropertyChanged;
				eqParam.Q.PropertyChanged += FilterProperty_PropertyChanged;
				eqParam.Type.PropertyChanged += FilterProperty_PropertyChanged;
			}

			var xover = filter as ICrossoverFilter;
			if (xover != null)
			{
				xover.Alignment.PropertyChanged += FilterProperty_PropertyChanged;
			}

			var dualRaw = filter as IDualRaisedCosineShelfFilter;
			if (dualRaw != null)
			{
				dualRaw.FrequencyA.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.FrequencyB.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.GainA.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.GainB.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.SlopeA.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.SlopeB.PropertyChanged += FilterProperty_PropertyChanged;
				dualRaw.Type.PropertyChanged += FilterProperty_PropertyChanged;
			}
		}

		/// <summary>
		/// Attach a layer.
		/// </summary>
		/// <param name="layer"></param>
		protected void AttachLayer(ILayer layer)
		{
			// Handler is added before existing filters are attached; each filter gets its handlers
			// once here and again only if the collection reports it as new.
			layer.Filters.CollectionChanged += Filters_CollectionChanged;
			foreach (var filter in layer.Filters)
			{
				AttachFilter(filter);
			}
		}

		/// <summary>
		/// Detatch events.
		/// </summary>
		/// <param name="equalizers"></param>
		protected void Detach(IEqualizer[] equalizers)
		{
			foreach (var item in equalizers)
			{
				DetachEqualizer(item);
			}
		}

		/// <summary>
		/// Dettach an equalizer.
		/// </summary>
		/// <param name="equalizer"></param>
		protected void DetachEqualizer(IEqualizer equalizer)
		{
			equalizer.Layers.CollectionChanged -= Layers_CollectionChanged;

			var provideEqGain = equalizer as IProvideGain;
			if (provideEqGain != null)
			{
				provideEqGain.ProvideGain.PropertyChanged -= EqComponent_PropertyChanged;
			}
			var provideEqDelay = equalizer as IProvideDelay;
			if (provideEqDelay?.ProvideDelay != null)
			{
				provideEqDelay.ProvideDelay.PropertyChanged -= EqComponent_PropertyChanged;
			}

			foreach (var lay in equalizer.Layers)
			{
				DetachLayer(lay);
			}
		}

		/// <summary>
		/// Detach a filter.
		/// </summary>
		/// <param name="filter"></param>
		protected void DetachFilter(IFilter filter)
		{
			filter.PropertyChanged -= filter_PropertyChanged;

			var eqFilter = filter as IEqualizerFilter;
			if (eqFilter != null)
			{
				eqFilter.Enable.PropertyChanged -= FilterProperty_PropertyChanged;
				eqFilter.Frequency.PropertyChanged -= FilterProperty_PropertyChanged;
				eqFilter.Slope.PropertyChanged -= FilterProperty_PropertyChanged;
			}

			var eqParam = filter as IParametricFilter;
			if (eqParam != null)
			{
				eqParam.Gain.PropertyChanged -= FilterProperty_PropertyChanged;
				eqParam.Q.PropertyChanged -= FilterProperty_PropertyChanged;
				eqParam.Type.PropertyChanged -= FilterProperty_PropertyChanged;
			}

			var xover = filter as ICrossoverFilter;
			if (xover != null)
			{
				xover.Alignment.PropertyChanged -= FilterProperty_PropertyChanged;
			}

			var dualRaw = filter as IDualRaisedCosineShelfFilter;
			if (dualRaw != null)
			{
				dualRaw.FrequencyA.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.FrequencyB.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.GainA.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.GainB.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.SlopeA.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.SlopeB.PropertyChanged -= FilterProperty_PropertyChanged;
				dualRaw.Type.PropertyChanged -= FilterProperty_PropertyChanged;
			}
		}

		/// <summary>
		/// Deatch un layer.
		/// </summary>
		/// <param name="layer"></param>
		protected void DetachLayer(ILayer layer)
		{
			layer.Filters.CollectionChanged -= Filters_CollectionChanged;
			foreach (var filter in layer.Filters)
			{
				DetachFilter(filter);
			}
		}

		/// <summary>
		/// Dispose. Clear all events.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			var eqs = Equalizers;
			if (eqs != null)
			{
				Detach(eqs);
			}
			// Cleared after detaching so a second dispose finds nothing to detach.
			Equalizers = null;

			base.DisposeManagedResources();
		}

		/// <summary>
		/// Sync all other equalizers, based on one.
		/// Supports only single object inputs for now.
		/// </summary>
		/// <param name="basedOn"></param>
		protected void SyncEqualizers(IEqualizer? basedOn)
		{
			// Re-entry guard: Sync on the other equalizers raises their own change events, which
			// come back here. While m_isSynching is set those echoes are dropped, so one edit fans
			// out once instead of bouncing between equalizers. A null source, when the sender
			// could not be mapped to an equalizer, is ignored.
			if (basedOn == null || m_isSynching) return;

			m_isSynching = true;
			try
			{
				// Compared by reference; every equalizer except the source is overwritten from it.
				// The source must be one of Equalizers for it to be skipped.
				foreach (var other in Equalizers.Where(x => x != basedOn))
				{
					other.Sync(basedOn, SynchOnlyFilters);
				}
			}
			catch (Exception e) { Console.WriteLine(e); throw; }
			finally
			{
				// Cleared in finally so a throwing Sync does not leave the linker silently
				// ignoring every later change.
				m_isSynching = false;
			}
		}
	}
}
