using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub.ImpedanceSettingsSub
{
	/// <summary>
	/// Inspector opened from the impedance step of auto setup over the workspace: one magnitude and
	/// phase curve for each selected item with a measured impedance, each in its own colour, kept in
	/// step with new measurements while it is shown.
	/// </summary>
	public class InspectImpedance : Screen, IDisposable
	{
		#region Private members

		/// <summary>
		/// Curve colours, handed out in this order; when all are in use they are handed out again.
		/// </summary>
		private static readonly Color[] m_palette =
		{
			Colors.DodgerBlue, Colors.OrangeRed, Colors.LimeGreen, Colors.Gold, Colors.MediumOrchid,
			Colors.Cyan, Colors.HotPink, Colors.Chocolate, Colors.YellowGreen, Colors.SlateBlue
		};

		private readonly Dictionary<INotifyPropertyChanged, (IProvideMeasuredImpedance Item, ImpedanceCurveWrapper Curve)> m_sources =
			new Dictionary<INotifyPropertyChanged, (IProvideMeasuredImpedance, ImpedanceCurveWrapper)>();

		#endregion

		#region Properties

		public ImpedanceSettings Parent { get; private set; }

		public BindableCollection<ImpedanceCurveWrapper> Curves { get; } = new BindableCollection<ImpedanceCurveWrapper>();

		#endregion

		#region Init

		public InspectImpedance(ImpedanceSettings parent, List<IProvideMeasuredImpedance> items)
		{
			Parent = parent;

			foreach (var item in items)
			{
				// The wrapper asks GetValidColor before it is added, so it gets a colour no shown
				// curve has.
				var curve = new ImpedanceCurveWrapper(this, item);
				Curves.Add(curve);

				foreach (var component in new INotifyPropertyChanged[] { item.MeasuredImpedanceFrequency, item.MeasuredImpedanceMagnitude, item.MeasuredImpedancePhase })
				{
					if (component == null || m_sources.ContainsKey(component))
						continue;

					m_sources.Add(component, (item, curve));
					component.PropertyChanged += Measure_PropertyChanged;
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The first palette colour that no curve uses; the least used one once all are taken.
		/// </summary>
		public Color GetValidColor()
		{
			var used = Curves.Select(x => x.MagnitudeColor).ToList();
			var free = m_palette.Where(x => !used.Contains(x)).ToList();
			if (free.Count > 0)
				return free[0];

			return m_palette.OrderBy(x => used.Count(u => u == x)).First();
		}

		public void Dispose()
		{
			foreach (var component in m_sources.Keys)
				component.PropertyChanged -= Measure_PropertyChanged;
			m_sources.Clear();

			foreach (var curve in Curves)
				curve.Dispose();
			Curves.Clear();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// A new measurement redraws the item's two curves.
		/// </summary>
		private void Measure_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "RemoteState" || !m_sources.TryGetValue((INotifyPropertyChanged)sender, out var source))
				return;

			source.Curve.UpdatePoints(
				source.Item.MeasuredImpedanceFrequency.RemoteState,
				source.Item.MeasuredImpedanceMagnitude.RemoteState,
				source.Item.MeasuredImpedancePhase.RemoteState);
		}

		protected override void OnDeactivate(bool close)
		{
			base.OnDeactivate(close);

			if (close)
				Dispose();
		}

		#endregion
	}
}
