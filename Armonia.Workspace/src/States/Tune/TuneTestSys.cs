using System;
using System.ComponentModel;

using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using DalroVio.Globalization;

namespace Armonia.Workspace.States.Tune
{
	/// <summary>
	/// <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> used to put the <see cref="T:DalroVio.Audio.Entities.Wrappers.TestSysComponentWrapper" /> enabled <see cref="T:DalroVio.Audio.Windows.Speakers.ISpeakerCluster" /> in TestSys mode, showing its <see cref="P:DalroVio.Audio.Entities.Wrappers.TestSysComponentWrapper.TestSys" />.
	/// </summary>
	public sealed class TuneTestSys : BaseWorkspaceState
	{
		/// <summary>
		/// <see langword="true" /> to lock the <see cref="T:Armonia.Workspace.ViewModels.RubberBand.BaseRubberBand" />, <see langword="false" /> otherwise.
		/// </summary>
		public override bool LockRubberBand
		{
			get
			{
				// As in mute/solo, a locked shell leaves the rubber band unlocked, and an unlocked
				// shell locks it.
				if (CurrentWorkspace.Shell.LockUserInteraction)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the name of this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" />.
		/// </summary>
		public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Tune_TestSys);

		/// <summary>
		/// Initializes a new instance of this <see cref="T:Armonia.Workspace.States.Tune.TuneTestSys" /> class.
		/// </summary>
		/// <param name="currentWorkspace">The current <see cref="T:Armonia.Workspace.ViewModels.Workspace" />.</param>
		public TuneTestSys(Armonia.Workspace.ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		/// <summary>
		/// Tells bindings that LockRubberBand may have changed whenever the shell's
		/// LockUserInteraction changes.
		/// </summary>
		private void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A null property name would throw here, because Equals is called on it.
			if (e.PropertyName.Equals("LockUserInteraction"))
			{
				// The getter depends on the shell lock, so bindings need to hear about this
				// change.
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
			// The TestSys rubber band handles the test system controls.
			return new Armonia.Workspace.ViewModels.RubberBand.Tune.TestSys(this);
		}

		/// <summary>
		/// Invoked when when this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is activated.
		/// </summary>
		protected override void OnActivate()
		{
			// The base activation runs before the shell subscription. OnDeactivate undoes these
			// steps in the opposite order.
			base.OnActivate();
			((INotifyPropertyChanged)base.CurrentWorkspace.Shell).PropertyChanged += shellOnPropertyChanged;
		}

		/// <summary>
		/// Invoked when this <see cref="T:Armonia.Workspace.States.BaseWorkspaceState" /> is deactivated.
		/// If the close parameter is true, it means that the whole Workspace is being closed.
		/// Normal operations must be done only if the close parameter is false, resources must be released either way.
		/// </summary>
		/// <param name="close">Whether the whole Workspace is being closed.</param>
		protected override void OnDeactivate(bool close)
		{
			((INotifyPropertyChanged)base.CurrentWorkspace.Shell).PropertyChanged -= shellOnPropertyChanged;
			// The handler was removed before this call, so no lock change reaches a state that is
			// deactivating.
			base.OnDeactivate(close);
		}

		/// <summary>
		/// While this state is active, determines whether right mouse down is enabled.
		/// </summary>
		/// <returns>
		/// <see langword="true" /> if a right mouse down should be enabled, <see langword="false" /> otherwise.
		/// </returns>
		public override bool IsRightMouseDownEnabled()
		{
			// Right mouse down is off during system tests.
			return false;
		}
	}
}
