/*
 * Tracks the update of one restricted remote entity. ConfirmUpdate runs the update on a background
 * task and raises change notifications for IsUpdating and Updated, so a bound view can follow
 * progress. When the update does not throw, the shell removes and unlinks the wrapper; when it
 * throws, the error is logged and a message box is shown.
 */
using Armonia.UI.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.BaseImplementations;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Network;
using DalroVio.Network.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Armonia.RemoteEntitiesList.Models
{
    public class RestrictedUpdateableEntity : DalroVio.BaseImplementations.PropertyChangedBase
    {
        private bool m_isUpdating;
        private bool m_updated;

        public bool IsUpdating
        {
            get => m_isUpdating;
            private set
            {
                if (m_isUpdating == value) { return; }
                m_isUpdating = value;
                OnPropertyChanged();
            }
        }

        public RemoteEntity Remote { get; }
        public IRemoteEntityRestricted Restricted { get; }
        public bool Updated
        {
            get => m_updated;
            private set
            {
                if (m_updated == value) { return; }
                m_updated = value;
                OnPropertyChanged();
            }
        }
        public RemoteEntityWrapper Wrapper { get; }

        public RestrictedUpdateableEntity(RemoteEntityWrapper wrapper, RemoteEntity remote, IRemoteEntityRestricted restricted)
        {
            Wrapper = wrapper;
            Remote = remote;
            Restricted = restricted;
        }

        public void ConfirmUpdate()
        {
            // A repeated call while an update is running is ignored, so the same entity is not
            // updated twice at once.
            if (IsUpdating) { return; }

            IsUpdating = true;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Updated takes the returned flag, and RemoveAndUnlink runs even when that
                    // flag is false; it is skipped only when the update throws.
                    Updated = Restricted.UpdateRestrictedRemoteEntity(Remote);
                    IoC.Get<IShell>().RemoveAndUnlink(Wrapper);
                }
                catch (Exception ex)
                {
                    ex.LogAsError();
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(null, "Error while updating", "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                }
                // Placed after the try/catch so it resets on both the success and the error path,
                // which lets ConfirmUpdate run again.
                IsUpdating = false;
            });
        }
    }
}
