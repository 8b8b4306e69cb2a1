using DalroVio.Globalization;
using System;

using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using DalroVio.Entities;
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;
using Armonia.Workspace.ViewModels.RubberBand.Tune.Enums;

namespace Armonia.Workspace.States.Tune
{
    /// <summary>
    /// <see cref="BaseWorkspaceState"/> used to put the <see cref="Publisher"/> in Mute/Solo mode to show its mutes/solos and allow user cut the audio.
    /// </summary>
    public sealed class TuneMuteSolo : BaseWorkspaceState
    {
        /// <summary>
        /// <see langword="true"/> to lock the <see cref="BaseRubberBand"/>, <see langword="false"/> otherwise.
        /// </summary>
        public override bool LockRubberBand
        {
            // This is the reverse of the shell lock: while user interaction is locked, the rubber
            // band is left unlocked, and otherwise it is locked.
            get
            {
                if (CurrentWorkspace.Shell.LockUserInteraction)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets the name of this <see cref="BaseWorkspaceState"/>.
        /// </summary>
        public override string Name => LocalizationManager.GetResource<string>(TextKeysWorkspace.Tune_Mute) + " / " + LocalizationManager.GetResource<string>(TextKeysWorkspace.TEXT_SOLO);

        /// <summary>
        /// Gets the <see cref="Armonia.Workspace.ViewModels.RubberBand.Tune.MuteSolo"/> related to this state.
        /// </summary>
        public Armonia.Workspace.ViewModels.RubberBand.Tune.MuteSolo RubberBand => (Armonia.Workspace.ViewModels.RubberBand.Tune.MuteSolo)base.RubberBand;

        /// <summary>
        /// Initializes a new instance of this <see cref="TuneMuteSolo"/> class.
        /// </summary>
        /// <param name="currentWorkspace">The current <see cref="Workspace"/>.</param>
        public TuneMuteSolo(Armonia.Workspace.ViewModels.Workspace currentWorkspace) 
			: base(currentWorkspace)
        {
        }

        /// <summary>
        /// Handles only the shell lock change, so this state stays consistent with the lock.
        /// </summary>
        private void shellOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LockUserInteraction"))
            {
                if (CurrentWorkspace.Shell.LockUserInteraction)
                {
                    // Solo is switched off when interaction becomes locked, so that no solo stays
                    // active during the lock. Unlocking does not restore it.
                    RubberBand.LineMutesRubber.SelectedSoloMode = SoloMode.Off;
                }
                // Raised after the solo reset, so bindings reread the inverted LockRubberBand
                // value.
                OnPropertyChanged("LockRubberBand");
            }
        }

        /// <summary>
        /// Initializes the <see cref="BaseRubberBand"/>.
        /// </summary>
        /// <returns>The initialized <see cref="BaseRubberBand"/>.</returns>
        protected override BaseRubberBand InitializeRubberBand()
        {
            // The MuteSolo rubber band must be created here because the handler casts RubberBand
            // to it to reach LineMutesRubber.
            return new Armonia.Workspace.ViewModels.RubberBand.Tune.MuteSolo(this);
        }

        /// <summary>
        /// Invoked when this <see cref="BaseWorkspaceState"/> is activated.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // The subscription is added after the base activation. OnDeactivate removes it, so a
            // state that is reused does not collect duplicate handlers.
            CurrentWorkspace.Shell.PropertyChanged += shellOnPropertyChanged;
        }

        /// <summary>
        /// Invoked when this <see cref="BaseWorkspaceState"/> is deactivated.
        /// If the close parameter is true, it means that the whole Workspace is being closed.
        /// Normal operations must be done only if the close parameter is false, resources must be released either way.
        /// </summary>
        /// <param name="close">Whether the whole Workspace is being closed.</param>
        protected override void OnDeactivate(bool close)
        {
            // The handler is removed before the base deactivation and whatever the value of close,
            // so a closed workspace does not keep this state referenced.
            CurrentWorkspace.Shell.PropertyChanged -= shellOnPropertyChanged;
            base.OnDeactivate(close);
        }

        /// <summary>
        /// While this state is active, determines whether right mouse down is enabled. 
        /// </summary>
        /// <returns><see langword="true"/> if a right mouse down should be enabled, <see langword="false"/> otherwise.</returns>
        public override bool IsRightMouseDownEnabled()
        {
            // Right mouse down is off so mute and solo can only be changed through the rubber
            // band.
            return false;
        }
    }
}
