/*
 * Hosts a localizable entity screen view model as a right-side workspace pane that shares its Guid
 * and mirrors its DisplayName. The pane subscribes to the content's PropertyChanged and makes
 * itself the content's parent. It forwards sub-page, equalizer and impedance requests to the
 * content when the content implements the matching interface, and otherwise answers false or null.
 * Closing the pane through deactivation disposes it, which unsubscribes from the content and
 * disposes it too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Entities;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace Armonia.UI.ViewModels.Workspace
{
    public class EntityViewModelWorkspacePane
        : WorkspacePane, IParent<object>, IDisposable, IProvideEqualizerViewModel, IProvideImpedanceViewModel, ICanShowSubPage
    {
        public BaseLocalizableScreenViewModel<IEntity> Content { get; }

        public EntityViewModelWorkspacePane(BaseLocalizableScreenViewModel<IEntity> content)
            : base(content.Guid, WorkspacePanePosition.Right)
        {
            this.Content = content;
            this.DisplayName = content.DisplayName;

            this.Content.PropertyChanged += this.Content_PropertyChanged;

            content.TryConductWith(this);
            content.Parent = this;
        }

        /// <summary>
        /// Only a DisplayName change on the content is copied to the pane; all other property names
        /// are ignored.
        /// </summary>
        private void Content_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(this.DisplayName)))
                this.DisplayName = this.Content.DisplayName;
        }

        #region Dispose

        private bool m_disposed;

        /// <summary>
        /// The flag makes repeated Dispose calls do nothing. The finalizer path passes false and
        /// returns before touching Content, so the finalizer never unsubscribes from or disposes
        /// the content.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || this.m_disposed)
                return;

            this.m_disposed = true;
            this.Content.PropertyChanged -= this.Content_PropertyChanged;
            this.Content.Dispose();
        }

        /// <summary>
        /// Base deactivation runs first. Only a close, not a plain deactivation, disposes the pane
        /// and its content.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
                Dispose();
        }

        ~EntityViewModelWorkspacePane()
        {
            this.Dispose(false);
        }

        #endregion


        public bool TryShowSubPage(SubPageCategory subPage)
        {
            return this.Content is ICanShowSubPage subPageProvider && subPageProvider.TryShowSubPage(subPage);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        System.Collections.IEnumerable IParent.GetChildren()
        {
            return this.GetChildren();
        }

        public IEnumerable<object> GetChildren()
        {
            yield return this.Content;
        }

        public object? GetEqualizerViewModel(IEqualizer equalizer)
        {
            if (this.Content is not IProvideEqualizerViewModel provider)
                return null;

            return provider.GetEqualizerViewModel(equalizer);
        }

        public object? GetImpedanceViewModel(ImpedanceComponentWrapper wrapper)
        {
            if (this.Content is not IProvideImpedanceViewModel provider)
                return null;

            return provider.GetImpedanceViewModel(wrapper);
        }
    }
}
