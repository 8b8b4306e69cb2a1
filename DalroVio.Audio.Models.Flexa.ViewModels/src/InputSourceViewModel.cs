/*
 * Builds and maintains the view state of an input source block, starting when a model is assigned:
 * OnModelAssigned creates child view models for source groups, processing lines and Dante outputs,
 * filters the lines into InputItemsSource, and subscribes to change events on gains, noise gates,
 * custom threshold enables and line view models. The handlers then keep derived flags current:
 * IsInAlarm combines the line alarms, IsEnabledSwitchDigitalMeters follows the custom threshold
 * enables, and NoiseGateEnable mirrors the source selector noise gates. While LinkInputMatch has
 * set the link flag, a gain change on any non-analog source group is written to every non-analog
 * group. DisposeComponents removes the subscriptions and disposes the child view models, so it
 * relies on OnModelAssigned having filled the collections.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// Exported through MEF so the view model can be obtained by composition.
	/// </summary>
	[Export]
	public class InputSourceViewModel : GenericProcessingBlockWithLinesViewModel<InputSource>, IFlexaTabViewModel
	{
		public string Description
		{
			get
			{
				return LocalizationManager.GetResource<string>(TextKeysFlexa.DanteRouting_SourceSelection);
			}
		}

		private BindableCollection<ISignalProcessingLineViewModel> m_inputItemsSource;

		private bool m_isEnabledSwitchDigitalMeters;
		private bool m_isInAlarm;
		private bool m_isLinked;

		public bool IsInAlarm
		{
			get { return m_isInAlarm; }
			private set
			{
				if (m_isInAlarm == value)
					return;

				m_isInAlarm = value;

				OnPropertyChanged(nameof(IsInAlarm));
			}
		}

		public BindableCollection<ISignalProcessingLineViewModel> Lines { get; private set; }
		public BindableCollection<SourceGroupViewModel> Sources { get; private set; }
		public BindableCollection<DanteRouteViewModel> DanteOuts { get; private set; }

		/// <summary>
		/// Always false, so refreshInputItemsSource passes false to FilterInputLines, and audio
		/// player lines never reach InputItemsSource.
		/// </summary>
		public bool ShowAdvancedInputSourceDetails { get { return false; } }

		public EnableViewModel AuxInputEnable { get; private set; }

		public bool IsEnabledSwitchDigitalMeters
		{
			get { return m_isEnabledSwitchDigitalMeters; }
			private set
			{
				if (m_isEnabledSwitchDigitalMeters == value)
					return;

				m_isEnabledSwitchDigitalMeters = value;
				OnPropertyChanged(nameof(IsEnabledSwitchDigitalMeters));
			}
		}

		/// <summary>
		/// Reads true when at least one source selector line has a noise gate whose state is on;
		/// lines without a noise gate are ignored.
		/// </summary>
		public bool NoiseGateEnable
		{
			get
			{
				return Model.ProcessingLines
					.OfType<SourceSelectorSignalProcessingLine>()
					.Select(x => x.SourceSelector.NoiseGateEnable)
					.Any(x => x != null && x.EditableState);
			}
			// Only lines with GlobalIndex 0 or 1 take the new value, and all others are switched
			// off; setting true on lines indexed 0, 1 and 2 gives on, on, off.
			set
			{
				foreach (var item in Model.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>())
				{
					var noiseGateEnable = item.SourceSelector.NoiseGateEnable;
					if (noiseGateEnable != null)
						noiseGateEnable.EditableState = item.GlobalIndex <= 1 && value;
				}

				// Each changed noise gate also raises this notification through
				// NoiseGateEnableEnable_PropertyChanged, so bindings may be notified more than
				// once for one set.
				OnPropertyChanged(nameof(NoiseGateEnable));
			}
		}

		private void CustomThresholdSignalDetectEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Enable.EditableState))
				evaluateIsEnabledSwitchDigitalMeters();
		}

		private void SourceSelectorSignalProcessingLineViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SourceSelectorSignalProcessingLineViewModel.IsInAlarm))
				EvaluateIsInAlarm();
		}

		/// <summary>
		/// Propagates a gain edit only while linked; when unlinked, each group keeps its own gain.
		/// </summary>
		private void Gain_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Gain.EditableState))
			{
				var gain = sender as Gain;
				if (gain != null && m_isLinked)
					setSourceGain(gain.EditableState);
			}
		}

		private void NoiseGateEnableEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Enable.EditableState))
				OnPropertyChanged(nameof(NoiseGateEnable));
		}

		public BindableCollection<ISignalProcessingLineViewModel> InputItemsSource
		{
			get { return m_inputItemsSource; }
			private set
			{
				if (m_inputItemsSource == value)
					return;

				m_inputItemsSource = value;
				OnPropertyChanged(nameof(InputItemsSource));
			}
		}

		/// <summary>
		/// True only when every visible item is a source selector line with its custom threshold
		/// off; one non-selector line or one enabled threshold disables the switch. An empty
		/// InputItemsSource leaves it enabled.
		/// </summary>
		private void evaluateIsEnabledSwitchDigitalMeters()
		{
			IsEnabledSwitchDigitalMeters = !InputItemsSource.Any(x => !(x.Model is SourceSelectorSignalProcessingLine)
				|| ((SourceSelectorSignalProcessingLine)x.Model).SourceSelector.CustomThresholdSignalDetectEnable.EditableState);
			// While the switch is disabled, the dBu meter display is forced on so the display does
			// not stay in a mode the user cannot change.
			if (!IsEnabledSwitchDigitalMeters)
				Model.ShowDigitalMetersInDbu.EditableState = true;
		}

		/// <summary>
		/// Analog groups are excluded, matching the groups that OnModelAssigned subscribed to.
		/// </summary>
		private void setSourceGain(double value)
		{
			var sources = Sources.Where(s => !(s.Model is AnalogSourceGroup));
			foreach (var source in sources)
			{
				// Writes only groups whose value differs, so the notifications raised by these
				// writes stop causing further writes once every group holds the same value.
				if (value != source.Gain.Gain.Model.EditableState)
					source.Gain.Gain.Model.EditableState = value;
			}
		}

		/// <summary>
		/// Undoes the subscriptions made in OnModelAssigned and attachSourceSelectorHandlers, then
		/// disposes the child view models.
		/// </summary>
		protected override void DisposeComponents()
		{
			// Walks only InputItemsSource, although handlers were attached through the full Lines
			// collection.
			InputItemsSource.ForEach(x =>
			{
				if (x == null)
					return;

				var sourceSelectorSignalProcessingLine = x.Model as SourceSelectorSignalProcessingLine;
				if (sourceSelectorSignalProcessingLine == null)
					return;

				var sourceSelector = sourceSelectorSignalProcessingLine.SourceSelector;

				if (sourceSelector == null)
					return;

				sourceSelector.CustomThresholdSignalDetectEnable.PropertyChanged -= CustomThresholdSignalDetectEnable_PropertyChanged;

				var noiseGateEnable = sourceSelector.NoiseGateEnable;
				if (noiseGateEnable == null)
					return;

				noiseGateEnable.PropertyChanged -= NoiseGateEnableEnable_PropertyChanged;
			});

			foreach (var g in Model.SourceGroups.Where(s => !(s is AnalogSourceGroup)))
			{
				g.Gain.Gain.PropertyChanged -= Gain_PropertyChanged;
			}

			foreach (var line in DanteOuts)
			{
				line.Dispose();
			}

			foreach (var line in Lines)
			{
				line.PropertyChanged -= SourceSelectorSignalProcessingLineViewModel_PropertyChanged;
				line.Dispose();
			}

			foreach (var source in Sources)
				source.Dispose();

			AuxInputEnable.Dispose();
			base.DisposeComponents();
		}

		/// <summary>
		/// The order matters: Lines must exist before EvaluateIsInAlarm, and InputItemsSource must
		/// be built before evaluateIsEnabledSwitchDigitalMeters reads it.
		/// </summary>
		protected override void OnModelAssigned()
		{
			base.OnModelAssigned();

			AuxInputEnable = ViewModelManager.GetViewModel<EnableViewModel>(Model.AuxInputEnable);
			Sources = new BindableCollection<SourceGroupViewModel>();
			foreach (var source in Model.SourceGroups)
			{
				Sources.Add(ViewModelManager.GetViewModel<SourceGroupViewModel>(source));
				// Each source group is also offered as a selectable item, described by its
				// ToString text.
				Items.Add(new Item<SourceGroupViewModel>()
				{
					Description = source.ToString(),
					Model = source
				});

				if (!(source is AnalogSourceGroup))
					source.Gain.Gain.PropertyChanged += Gain_PropertyChanged;
			}

			Lines = new BindableCollection<ISignalProcessingLineViewModel>();
			foreach (var line in Model.ProcessingLines
				.OfType<SignalProcessingLine>())
			{
				ISignalProcessingLineViewModel model;
				if (line is SourceSelectorSignalProcessingLine)
					model = ViewModelManager.GetViewModel<SourceSelectorSignalProcessingLineViewModel>(line);
				else if (line is AudioPlayerSignalProcessingLine)
					model = ViewModelManager.GetViewModel<AudioPlayerProcessingLineViewModel>(line);
				else
					model = ViewModelManager.GetViewModel<SignalProcessingLineViewModel<SignalProcessingLine>>(line);

				// Every line view model gets this handler, but it reacts only to IsInAlarm
				// changes.
				model.PropertyChanged += SourceSelectorSignalProcessingLineViewModel_PropertyChanged;
				model.Parent = this;
				Lines.Add(model);
			}

			EvaluateIsInAlarm();

			DanteOuts = new BindableCollection<DanteRouteViewModel>();
			foreach (var danteOut in Model.DanteOuts)
			{
				var model = ViewModelManager.GetViewModel<DanteRouteViewModel>(danteOut);
				DanteOuts.Add(model);
			}

			refreshInputItemsSource();
			Lines.ForEach(attachSourceSelectorHandlers);

			evaluateIsEnabledSwitchDigitalMeters();
		}

		/// <summary>
		/// Removes each handler before adding it, so calling this twice on the same line leaves a
		/// single subscription.
		/// </summary>
		private void attachSourceSelectorHandlers(ISignalProcessingLineViewModel x)
		{
			if (x == null)
				return;

			var sourceSelectorSignalProcessingLine = x.Model as SourceSelectorSignalProcessingLine;
			if (sourceSelectorSignalProcessingLine == null)
				return;

			var sourceSelector = sourceSelectorSignalProcessingLine.SourceSelector;
			if (sourceSelector == null)
				return;

			// Assumes that every source selector has a non-null custom threshold enable.
			sourceSelector.CustomThresholdSignalDetectEnable.PropertyChanged -= CustomThresholdSignalDetectEnable_PropertyChanged;
			sourceSelector.CustomThresholdSignalDetectEnable.PropertyChanged += CustomThresholdSignalDetectEnable_PropertyChanged;

			var noiseGateEnable = sourceSelector.NoiseGateEnable;
			if (noiseGateEnable == null)
				return;

			noiseGateEnable.PropertyChanged -= NoiseGateEnableEnable_PropertyChanged;
			noiseGateEnable.PropertyChanged += NoiseGateEnableEnable_PropertyChanged;
		}

		private void refreshInputItemsSource()
		{
			// Passes the root entity's model, so whether audio player lines appear depends on the
			// root supporting them.
			var inputItems = FilterInputLines(Lines, ShowAdvancedInputSourceDetails, RootEntity.Model);
			InputItemsSource = new BindableCollection<ISignalProcessingLineViewModel>(inputItems);
		}

		/// <summary>
		/// Public so that other code can request a recount of alarms across the source selector
		/// lines.
		/// </summary>
		public void EvaluateIsInAlarm()
		{
			IsInAlarm = Lines.OfType<SourceSelectorSignalProcessingLineViewModel>().Any(x => x.IsInAlarm);
		}

		/// <summary>
		/// Sets the flag only; existing gains are not synchronised until the next gain change.
		/// </summary>
		public void LinkInputMatch(bool linkUnlink)
		{
			m_isLinked = linkUnlink;
		}

		/// <summary>
		/// Signal generator lines are always removed. Audio player lines are kept only when
		/// isAdvMatrix is true and the model implements ISupportAudioPlayer. A new list is
		/// returned, and the caller's list is left unchanged.
		/// </summary>
		public static IList<ISignalProcessingLineViewModel> FilterInputLines(
			IList<ISignalProcessingLineViewModel> lines,
			bool isAdvMatrix,
			IEntityModel model)
		{
			lines = lines.Where(l => !(l.Model is SignalGeneratorSignalProcessingLine)).ToList();
			if (!isAdvMatrix || !(model is ISupportAudioPlayer))
				lines = lines.Where(x => !(x.Model is AudioPlayerSignalProcessingLine)).ToList();

			return lines;
		}
	}
}
