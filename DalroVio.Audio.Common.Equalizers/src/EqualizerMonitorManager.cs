/*
 * Decides whether an equalizer's chart point generator should be monitoring it: it monitors while
 * at least one monitorer id is registered or while a custom curve's LinkedEq equals the
 * equalizer's UniqueId. A nested singleton registry fetches the custom-curve provider from PIoC on
 * first use and subscribes to its collection and to each curve's PropertyChanged. It remembers the
 * last LinkedEq seen per curve. When curves are added, removed, reset or relinked, it calls
 * UpdateIsLinkedToCurve on the managers registered under the affected equalizer ids. Each manager
 * registers under its UniqueId when constructed, rekeys when that id changes, and unregisters on
 * dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.CurvesOperations.Interfaces;
using DalroVio.Utilities;

namespace DalroVio.Audio.Common.Equalizers
{
	public class EqualizerMonitorManager : DisposableBase
	{
		#region Nested Class

		/// <summary>
		/// Every dictionary read or write happens under m_syncRoot; updates to managers run after
		/// the lock is released.
		/// </summary>
		private sealed class LinkedCurvesRegistry
		{
			#region Singleton

			private static class Instancer
			{
				internal static readonly LinkedCurvesRegistry _Instance = new LinkedCurvesRegistry();
			}

			public static LinkedCurvesRegistry Instance => Instancer._Instance;

			#endregion

			#region Private & Internal Fields

			/// <summary>
			/// A curve's PropertyChanged fires after LinkedEq already holds the new value, so the
			/// previous id can only be recovered from this map.
			/// </summary>
			private readonly Dictionary<ICustomCurve, string> m_lastKnownLinks = new Dictionary<ICustomCurve, string>(); //Last linked equalizer Unique Id (enabled curve)
			/// <summary>
			/// Several managers may share one UniqueId, so each id maps to a list; an id is removed
			/// once its list is empty.
			/// </summary>
			private readonly Dictionary<string, List<EqualizerMonitorManager>> m_monitorsByEqId = new Dictionary<string, List<EqualizerMonitorManager>>();
			private readonly object m_syncRoot = new object();
			private IProvideCustomCurves m_provider;

			#endregion

			#region Public Properties

			public IProvideCustomCurves Provider
			{
				get
				{
					lock (m_syncRoot)
					{
						attachProvider();
						return m_provider;
					}
				}
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// The provider is attached even when the id is null, so curve tracking starts on the
			/// first registration; a null id is then not stored.
			/// </summary>
			public void Register(EqualizerMonitorManager monitor, string eqUniqueId)
			{
				lock (m_syncRoot)
				{
					attachProvider();
					if (eqUniqueId == null)
						return;

					if (!m_monitorsByEqId.TryGetValue(eqUniqueId, out var list))
						m_monitorsByEqId[eqUniqueId] = list = new List<EqualizerMonitorManager>();
					list.Add(monitor);
				}
			}

			/// <summary>
			/// Equal ids, including both null, change nothing; otherwise the removal and the
			/// addition each take the lock on their own.
			/// </summary>
			public void Rekey(EqualizerMonitorManager monitor, string oldEqUniqueId, string newEqUniqueId)
			{
				if (oldEqUniqueId == newEqUniqueId)
					return;
				Unregister(monitor, oldEqUniqueId);
				Register(monitor, newEqUniqueId);
			}

			public void Unregister(EqualizerMonitorManager monitor, string eqUniqueId)
			{
				if (eqUniqueId == null)
					return;

				lock (m_syncRoot)
				{
					if (!m_monitorsByEqId.TryGetValue(eqUniqueId, out var list))
						return;
					list.Remove(monitor);
					if (list.Count == 0)
						m_monitorsByEqId.Remove(eqUniqueId);
				}
			}

			#endregion

			#region Private Methods

			/// <summary>
			/// Callers hold m_syncRoot. Only the first call subscribes and watches the curves
			/// already present; later calls return at once.
			/// </summary>
			private void attachProvider()
			{
				if (m_provider != null)
					return;

				m_provider = PIoC.Get<IProvideCustomCurves>();
				m_provider.CustomCurves.CollectionChanged += customCurves_CollectionChanged;
				foreach (var curve in m_provider.CustomCurves)
					watch(curve);
			}

			/// <summary>
			/// Targets and provider are copied under the lock, so UpdateIsLinkedToCurve runs
			/// without holding it while the lists may change.
			/// </summary>
			private void notify(string eqUniqueId)
			{
				if (eqUniqueId == null)
					return;

				EqualizerMonitorManager[] targets;
				IProvideCustomCurves provider;
				lock (m_syncRoot)
				{
					if (!m_monitorsByEqId.TryGetValue(eqUniqueId, out var list))
						return;
					targets = list.ToArray();
					provider = m_provider;
				}

				if (provider == null)
					return;

				foreach (var target in targets)
					target.UpdateIsLinkedToCurve(provider);
			}

			/// <summary>
			/// Returns null for a curve that was never watched; notify ignores that null.
			/// </summary>
			private string unwatch(ICustomCurve curve)
			{
				lock (m_syncRoot)
				{
					if (!m_lastKnownLinks.TryGetValue(curve, out var value))
						return null;
					curve.PropertyChanged -= curve_PropertyChanged;
					m_lastKnownLinks.Remove(curve);
					return value;
				}
			}

			/// <summary>
			/// Callers hold m_syncRoot. A curve already watched is skipped, so its handler is never
			/// attached twice.
			/// </summary>
			private void watch(ICustomCurve curve)
			{
				if (m_lastKnownLinks.ContainsKey(curve))
					return;
				m_lastKnownLinks[curve] = curve.LinkedEq;
				curve.PropertyChanged += curve_PropertyChanged;
			}

			/// <summary>
			/// Affected ids are gathered first and notified once each after the changes; e.g.
			/// removing a curve linked to "eq1" and adding another linked to "eq1" notifies "eq1"
			/// once.
			/// </summary>
			private void customCurves_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
			{
				var notificationsToSend = new List<string>();

				// Reset carries no item lists, so every watched curve is dropped and the
				// provider's current curves are watched again, notifying both old and new links.
				if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
				{
					lock (m_syncRoot)
					{
						foreach (var curve in m_lastKnownLinks.Keys.ToArray())
						{
							notificationsToSend.Add(m_lastKnownLinks[curve]);
							curve.PropertyChanged -= curve_PropertyChanged;
							m_lastKnownLinks.Remove(curve);
						}

						foreach (var curve in (m_provider?.CustomCurves ?? Enumerable.Empty<ICustomCurve>()))
						{
							watch(curve);
							notificationsToSend.Add(curve.LinkedEq);
						}
					}
				}
				else
				{
					foreach (var curve in (e.OldItems?.OfType<ICustomCurve>() ?? Enumerable.Empty<ICustomCurve>()))
						notificationsToSend.Add(unwatch(curve));
					foreach (var curve in (e.NewItems?.OfType<ICustomCurve>() ?? Enumerable.Empty<ICustomCurve>()))
					{
						lock (m_syncRoot)
							watch(curve);
						notificationsToSend.Add(curve.LinkedEq);
					}
				}

				foreach (var eq in notificationsToSend.Distinct())
					notify(eq);
			}

			/// <summary>
			/// Moving a curve from "eqA" to "eqB" stores "eqB" and notifies both; "eqA" managers
			/// stay linked if any other curve still names "eqA", since UpdateIsLinkedToCurve checks
			/// all curves.
			/// </summary>
			private void curve_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if ((e.PropertyName != nameof(ICustomCurve.LinkedEq)) || !(sender is ICustomCurve curve))
					return;

				string oldLinkedEq;
				string newLinkedEq = curve.LinkedEq;
				lock (m_syncRoot)
				{
					m_lastKnownLinks.TryGetValue(curve, out oldLinkedEq);
					m_lastKnownLinks[curve] = newLinkedEq;
				}

				notify(oldLinkedEq);
				if (newLinkedEq != oldLinkedEq)
					notify(newLinkedEq);
			}

			#endregion
		}

		#endregion

		#region Private & Internal fields

		private readonly Equalizer m_eq;
		private readonly EqualizerChartPointGenerator m_generator;
		/// <summary>
		/// Only the count matters; a monitorer id is present or absent, and its value is always
		/// true.
		/// </summary>
		private readonly ThreadSafeDictionary<string, bool> m_monitorsRegister;
		private bool m_isLinkedToCurve;
		/// <summary>
		/// Kept because m_eq already reports the new UniqueId when it changes, and the registry
		/// entry under the old id must still be found.
		/// </summary>
		private string m_registeredEqId;

		#endregion

		#region Public properties

		public CompositeFrequencyResponseGenerator ResponseGenerator => m_generator.EqGenerator;

		public EqualizerChartPointGenerator ChartGenerator => m_generator;

		#endregion

		#region Constructor

		/// <summary>
		/// Registering before the first link check means later link changes for this id reach this
		/// manager.
		/// </summary>
		public EqualizerMonitorManager(Equalizer eq)
		{
			m_monitorsRegister = new ThreadSafeDictionary<string, bool>();

			m_eq = eq;
			m_generator = new EqualizerChartPointGenerator();

			eq.PropertyChanged += eq_PropertyChanged;

			var registry = LinkedCurvesRegistry.Instance;
			m_registeredEqId = m_eq.UniqueId;
			registry.Register(this, m_registeredEqId);
			UpdateIsLinkedToCurve(registry.Provider);
		}

		#endregion

		#region Private Methods

		private void eq_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(Equalizer.UniqueId))
				return;

			var newId = m_eq.UniqueId;
			var registry = LinkedCurvesRegistry.Instance;
			registry.Rekey(this, m_registeredEqId, newId);
			m_registeredEqId = newId;
			UpdateIsLinkedToCurve(registry.Provider);
		}

		/// <summary>
		/// Unregistering first stops the registry from calling back into a manager whose generator
		/// is about to be disposed.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			LinkedCurvesRegistry.Instance.Unregister(this, m_registeredEqId);
			m_eq.PropertyChanged -= eq_PropertyChanged;

			m_generator.Dispose();
			base.DisposeManagedResources();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Registering the same id twice counts once.
		/// </summary>
		public void RegisterMonitor(string monitorerId)
		{
			m_monitorsRegister[monitorerId] = true;
			UpdateMonitoring();
		}

		public void UnregisterMonitor(string monitorerId)
		{
			m_monitorsRegister.Remove(monitorerId);
			UpdateMonitoring();
		}

		/// <summary>
		/// UpdateMonitoring runs only when the linked state flips.
		/// </summary>
		public void UpdateIsLinkedToCurve(IProvideCustomCurves customCurvesProvider)
		{
			bool isLinked = customCurvesProvider.CustomCurves.Any(x => x.LinkedEq == m_eq.UniqueId);
			if (isLinked != m_isLinkedToCurve)
			{
				m_isLinkedToCurve = isLinked;
				UpdateMonitoring();
			}
		}

		/// <summary>
		/// Monitor and StopMonitor are called only on a real change of state; e.g. with one
		/// monitorer and a linked curve, unregistering the monitorer leaves monitoring on.
		/// </summary>
		public void UpdateMonitoring()
		{
			if (m_monitorsRegister.Count > 0 || m_isLinkedToCurve)
			{
				if (m_generator.IsMonitoring)
					return;
				m_generator.Monitor(m_eq);
			}
			else
			{
				if (!m_generator.IsMonitoring)
					return;
				m_generator.StopMonitor();
			}
		}

		#endregion
	}

}
