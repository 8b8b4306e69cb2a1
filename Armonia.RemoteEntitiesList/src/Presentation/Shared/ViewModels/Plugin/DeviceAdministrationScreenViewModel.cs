using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Armonia.Presentation.Shared.ViewModels.Models;
using Armonia.RemoteEntitiesList.ViewModels;
using Armonia.UI.Workspace;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.MVVM.Windows;

namespace Armonia.Presentation.Shared.ViewModels.Plugin
{
    /// <summary>
    /// Screen that lists the devices the audio system has discovered, kept in step with the audio
    /// system as devices are added and removed, in the show and view modes the view sorts and
    /// filters by. It is the workspace's match plugin: the workspace matches the listed devices one
    /// after the other.
    /// </summary>
    public abstract class DeviceAdministrationScreenViewModel : LocalizableScreen, IWsMatchPlugin
    {
        protected ViewMode viewMode;
        protected ShowMode showMode;
        private bool isAutomaticViewModeEnabled;
        private bool isVisible;
        private Uri imageUri;

        protected DeviceAdministrationScreenViewModel(IControlInfo controlInfo)
        {
            this.ControlInfo = controlInfo;

            AudioSystem audioSystem = controlInfo.AudioSystem;
            this.Controls = new ObservableCollection<RemoteEntityWrapper>(audioSystem.RemoteEntities);
            audioSystem.RemoteEntityWrapperAdded += this.AudioSystem_RemoteEntityWrapperAdded;
            audioSystem.RemoteEntityWrapperRemoved += this.AudioSystem_RemoteEntityWrapperRemoved;
        }

        public IControlInfo ControlInfo { get; }

        public ApplicationInfo Application => this.ControlInfo.Application;

        /// <summary>
        /// The discovered devices; lock it while reading or changing it off the list's own calls.
        /// </summary>
        public ObservableCollection<RemoteEntityWrapper> Controls { get; }

        public IReadOnlyDictionary<ShowMode, string> ShowModeNames { get; protected set; }

        public IReadOnlyDictionary<ViewMode, string> ViewModeNames { get; protected set; }

        public ShowMode ShowMode
        {
            get => this.showMode;
            set
            {
                if (this.showMode == value)
                    return;

                this.showMode = value;
                NotifyOfPropertyChange(() => ShowMode);
            }
        }

        public ViewMode ViewMode
        {
            get => this.viewMode;
            set
            {
                if (this.viewMode == value)
                    return;

                this.viewMode = value;
                NotifyOfPropertyChange(() => ViewMode);
            }
        }

        public bool IsAutomaticViewModeEnabled
        {
            get => this.isAutomaticViewModeEnabled;
            set
            {
                if (this.isAutomaticViewModeEnabled == value)
                    return;

                this.isAutomaticViewModeEnabled = value;
                NotifyOfPropertyChange(() => IsAutomaticViewModeEnabled);
            }
        }

        public Uri ImageUri
        {
            get => this.imageUri;
            set
            {
                this.imageUri = value;
                NotifyOfPropertyChange(() => ImageUri);
            }
        }

        /// <inheritdoc />
        public bool IsVisible
        {
            get => this.isVisible;
            set
            {
                if (this.isVisible == value)
                    return;

                this.isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        /// <inheritdoc />
        public RemoteEntityWrapper GetNextEntityWrapper(RemoteEntityWrapper current)
        {
            lock (this.Controls)
            {
                // A device that is not listed starts the list again from its first device.
                int index = this.Controls.IndexOf(current);
                int next = index + 1;
                return next < this.Controls.Count ? this.Controls[next] : null;
            }
        }

        private void AudioSystem_RemoteEntityWrapperAdded(object sender, RemoteEntityWrapperAddedEventArgs e)
        {
            lock (this.Controls)
            {
                if (!this.Controls.Contains(e.Wrapper))
                    this.Controls.Add(e.Wrapper);
            }
        }

        private void AudioSystem_RemoteEntityWrapperRemoved(object sender, RemoteEntityWrapperRemovedEventArgs e)
        {
            lock (this.Controls)
            {
                this.Controls.Remove(e.Wrapper);
            }
        }
    }
}
