using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Tune
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> used to put the <see cref="T:DalroVio.Audio.Common.IO.EqualizersManager`1" /> of the given <see cref="T:DalroVio.Entities.Grouping.IGroup" /> in ChStrip mode, to show its <see cref="P:DalroVio.Audio.Entities.Wrappers.EqualizerComponentWrapper.Equalizer" />.
	/// </summary>
	public sealed class TuneChStrip : BaseWorkspaceState
	{
		/// <summary>
		/// <see langword="true" /> to lock the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />, <see langword="false" /> otherwise.
		/// </summary>
		public override bool LockRubberBand => true;

		/// <summary>
		/// Gets the name of this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" />.
		/// </summary>
		public override string Name => LocalizationManager.GetResource<string>(AudioCommonTextKeys.ChStrip);

		/// <summary>
		/// Gets the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.Tune.ChStrip" /> liked to this state.
		/// </summary>
		public Armonia.Workspace.ViewModels.RubberBand.Tune.ChStrip RubberBand => (Armonia.Workspace.ViewModels.RubberBand.Tune.ChStrip)(object)base.RubberBand;

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.Tune.TuneChStrip" /> class.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public TuneChStrip(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// Lets bindings reread LockRubberBand when the shell lock changes; the override here is
		/// constant, but the base getter may depend on the lock.
		/// </summary>
		private void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Equals is called on the property name, so an event raised with a null name would
			// throw here.
			if (e.PropertyName.Equals("LockUserInteraction"))
			{
				OnPropertyChanged("LockRubberBand");
			}
		}

		/// <summary>
		/// Initializes the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </summary>
		/// <returns>
		/// The initialized <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />.
		/// </returns>
		protected override BaseRubberBand InitializeRubberBand()
		{
			// The ChStrip rubber band is what the typed RubberBand property casts to; returning
			// another type would make that cast throw.
			return new Armonia.Workspace.ViewModels.RubberBand.Tune.ChStrip(this);
		}

		/// <summary>
		/// Invoked when when this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is activated.
		/// </summary>
		protected override void OnActivate()
		{
			// The base activation runs first, and the subscription and monitors are added after
			// it.
			base.OnActivate();
			((INotifyPropertyChanged)base.CurrentWorkspace.Shell).PropertyChanged += shellOnPropertyChanged;
			// Registers a "tuneEq" monitor on every main input equalizer; StopMonitorCurves must
			// later unregister the same set with the same key.
			MonitorCurves(base.CurrentWorkspace);
		}

		/// <summary>
		/// Invoked when this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is deactivated.
		/// If the close parameter is true, it means that the whole Workspace is being closed.
		/// Normal operations must be done only if the close parameter is false, resources must be released either way.
		/// </summary>
		/// <param name="close">Whether the whole Workspace is being closed.</param>
		protected override void OnDeactivate(bool close)
		{
			// Cleanup runs in the opposite order to OnActivate: monitors first, then the handler,
			// and the base call last. It runs whatever the value of close, since resources must be
			// released either way.
			StopMonitorCurves(base.CurrentWorkspace);
			((INotifyPropertyChanged)base.CurrentWorkspace.Shell).PropertyChanged -= shellOnPropertyChanged;
			base.OnDeactivate(close);
		}

		/// <summary>
		/// Returns a value indicating whether the passed entity can be selected in order to show its details in a new window.
		/// If this method returns <see langword="true" />, the details can be showed every time a user have selected an enabled<see cref="T:System.Windows.Controls.ContentControl" /> and it has double clicked on it.
		/// </summary>
		/// <param name="entity">Given entity.</param>
		/// <returns>
		///   <see langword="true" /> if the given entity can be shown, <see langword="false" /> otherwise.
		/// </returns>
		public override bool CanShowDetails(IEntity entity)
		{
			// Only groups that also provide main input equalizers can open details; an equalizer
			// provider that is not a group cannot.
			if (entity is IProvideMainInputEqualizers && entity is IGroup)
			{
				return true;
			}
			// Zones can open details too, and every other entity, null included, cannot.
			return entity is IZone;
		}

		/// <summary>
		/// While this state is active, determines whether right mouse down is enabled. 
		/// </summary>
		/// <returns><see langword="true" /> if a right mouse down should be enabled, <see langword="false" /> otherwise.</returns>
		public override bool IsRightMouseDownEnabled()
		{
			// Right mouse down is off while the channel strip is being tuned.
			return false;
		}

		/// <summary>
		/// Starts monitoring the curves.
		/// </summary>
		/// <param name="workspace">Current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public static void MonitorCurves(Armonia.Workspace.ViewModels.Workspace workspace)
		{
			// Speaker and amplifier entities are merged into one list, and entities without main
			// input equalizers are skipped.
			foreach (IProvideMainInputEqualizers item in from d in workspace.SpeakersEntities.Merge(workspace.AmplifiersEntities)
				where d is IProvideMainInputEqualizers
				select d)
			{
				// Equalizers that are not the concrete Equalizer type are skipped without any
				// error, because of the null-conditional cast.
				foreach (EqualizerComponentWrapper mainInputEqualizer in item.MainInputEqualizers)
				{
					(mainInputEqualizer.Equalizer as Equalizer)?.MonitorManager.RegisterMonitor("tuneEq");
				}
			}
		}

		/// <summary>
		/// What happens when an Entity <see cref="T:System.Windows.Controls.ContentControl" /> is double clicked.
		/// </summary>
		/// <param name="entityControl">The double clicked <see cref="T:System.Windows.Controls.ContentControl" />.</param>
		/// <param name="args">The <see cref="T:System.Windows.Input.MouseButtonEventArgs" />.</param>
		public override void OnEntityMouseDoubleClick(ContentControl entityControl, MouseButtonEventArgs args)
		{
			// Only forwards to the base handling; the details window is still limited by
			// CanShowDetails.
			base.OnEntityMouseDoubleClick(entityControl, args);
		}

		/// <summary>
		/// Stops monitoring the curves.
		/// </summary>
		/// <param name="workspace">Current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public static void StopMonitorCurves(Armonia.Workspace.ViewModels.Workspace workspace)
		{
			// Runs over the same merged set as MonitorCurves. An entity added or removed in
			// between is not matched to its registration.
			foreach (IProvideMainInputEqualizers item in from d in workspace.SpeakersEntities.Merge(workspace.AmplifiersEntities)
				where d is IProvideMainInputEqualizers
				select d)
			{
				// Unregisters using the same "tuneEq" key that MonitorCurves registered with.
				foreach (EqualizerComponentWrapper mainInputEqualizer in item.MainInputEqualizers)
				{
					(mainInputEqualizer.Equalizer as Equalizer)?.MonitorManager.UnregisterMonitor("tuneEq");
				}
			}
		}
	}
}
