/*
 * View model for a popup that edits the settings of the touch panels in the parent state's current
 * selection. Each selection change re-hooks panel PropertyChanged handlers and recomputes the
 * shown passcode, passcode-active flag and logos, marking mismatches when several panels disagree.
 * Setting a bound property pushes the value into every selected panel's EditableState through
 * applyValue, and the screen lock timer is also sent to connected devices on a background task.
 * Opening the settings drop-down, or a link state change while it is open, reads the timer back
 * from connected panels. Logo loading, selection and deletion are driven through confirmation
 * flags.
 */
using Armonia.Workspace.States;
using DalroVio.Audio.Windows.InstallSys.Commands;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.PhysicalEntities.Enums;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Windows.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DalroVio.Entities;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;
using TouchPanelLogo = DalroVio.Audio.Common.PhysicalEntities.TouchPanelLogo;
using TouchPanelLogoType = DalroVio.Audio.Common.Enums.TouchPanelLogoType;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups
{
    public class TouchPanelSettingsPopup : BasePopup
    {
        #region members

        /// <summary>
        /// Workspace state whose SelectedItemsChanged event drives this popup; subscribed in the
        /// constructor.
        /// </summary>
        private BaseWorkspaceState m_parent;
        /// <summary>
        /// Touch panels in the current selection, rebuilt on every selection change; the methods
        /// that read it expect a selection change to have run first.
        /// </summary>
        private List<ITouchPanelEntity> m_touchPanels;

        private bool m_isPasscodeActive;
        private bool m_isPasscodeActiveMismatch;
        private string m_passcode;
        private bool m_passcodeMismatch;
        /// <summary>
        /// Null means the panels' timers disagree or have not been read yet.
        /// </summary>
        private uint? m_screenLockTimer;
        private bool m_isDeviceOffline;
        private bool m_isSettingsDropDownOpen;
        private bool m_isScreenLockTimerReading, m_isScreenLockTimerUpdating;
        /// <summary>
        /// Latest remote read and the source used to cancel it before a new read starts.
        /// </summary>
        private Task m_screenLockTimerReaderTask;
        private CancellationTokenSource m_screenLockTimerCancellationToken;

        private bool m_isLogoUpdating;
        /// <summary>
        /// Mutable backing list for SelectedLogos: one entry for a single panel or a chosen logo,
        /// several distinct entries for a mixed multi-selection.
        /// </summary>
        private ThreadSafeObservableCollection<TouchPanelLogo> m_selectedLogos;
        private bool m_isShowConfirmLoadLogo;
        private bool m_isShowDeleteConfirmPopup;
        private TouchPanelLogo m_logoToDelete;
        private bool m_logoDeleting;

        #endregion

        #region properties
        
        public bool PasscodeMismatch
        {
            get { return m_passcodeMismatch; }
            set
            {
                if (m_passcodeMismatch == value) return;

                m_passcodeMismatch = value;
                NotifyOfPropertyChange(() => PasscodeMismatch);
            }
        }

        public string Passcode
        {
            get { return m_passcode; }
            set
            {
                if (m_passcode == value)
                    return;

                m_passcode = value;

                // A typed passcode now applies to every selected panel, so the mismatch marker is
                // cleared before applyValue writes it to each one.
                PasscodeMismatch = false;

                NotifyOfPropertyChange(() => Passcode);
                applyValue(nameof(Passcode));
            }
        }

        public bool IsPasscodeActive
        {
            get { return m_isPasscodeActive; }
            set
            {
                if (m_isPasscodeActive == value)
                    return;

                m_isPasscodeActive = value;

                // Same pattern as Passcode: an explicit choice clears the mismatch marker and is
                // written to every selected panel.
                IsPasscodeActiveMismatch = false;

                NotifyOfPropertyChange(() => IsPasscodeActive);
                applyValue(nameof(IsPasscodeActive));
            }
        }

        public bool IsPasscodeActiveMismatch
        {
            get { return m_isPasscodeActiveMismatch; }
            set
            {
                if (m_isPasscodeActiveMismatch == value) return;

                m_isPasscodeActiveMismatch = value;
                NotifyOfPropertyChange(() => IsPasscodeActiveMismatch);
            }
        }

        /// <summary>
        /// The values the screen lock timer can be set to from this popup.
        /// </summary>
        public uint[] AvailableTimerValues { get; } = new uint[] { 30, 60, 300, 0 };
        
        public uint? ScreenLockTimer
        {
            get => m_screenLockTimer;
            set
            {
                if (m_screenLockTimer == value) return;

                m_screenLockTimer = value;
                NotifyOfPropertyChange(() => ScreenLockTimer);
                // applyValue ignores null, so showing a mismatch as null sends nothing to the
                // panels.
                applyValue(nameof(ScreenLockTimer));
            }
        }

        public bool IsDeviceOffline
        {
            get { return m_isDeviceOffline; }
            set
            {
                if (m_isDeviceOffline == value)
                    return;

                m_isDeviceOffline = value;
                NotifyOfPropertyChange(() => IsDeviceOffline);
            }
        }

        public bool IsSettingsDropDownOpen
        {
            get { return m_isSettingsDropDownOpen; }
            set
            {
                if (m_isSettingsDropDownOpen == value)
                    return;

                m_isSettingsDropDownOpen = value;
                // Opening closes both confirmation popups and starts a remote timer read. Closing
                // with a passcode whose length is not exactly 4 turns IsPasscodeActive off, and
                // through its setter that writes false to every selected panel.
                if (m_isSettingsDropDownOpen)
                {
                    HideConfirmLoadLogo();
                    IsShowDeleteConfirmPopup = false;
                    readScreenLockTimerRemoteValues();
                }
                else if (Passcode.Length != 4)
                    IsPasscodeActive = false;

                NotifyOfPropertyChange(() => IsSettingsDropDownOpen);
            }
        }

        public bool IsScreenLockTimerUpdating
        {
            get { return m_isScreenLockTimerUpdating; }
            private set
            {
                if (m_isScreenLockTimerUpdating == value) return;

                m_isScreenLockTimerUpdating = value;
                NotifyOfPropertyChange(() => IsScreenLockTimerUpdating);
            }
        }
        
        public bool IsScreenLockTimerReading
        {
            get { return m_isScreenLockTimerReading; }
            private set
            {
                if (m_isScreenLockTimerReading == value) return;

                m_isScreenLockTimerReading = value;
                NotifyOfPropertyChange(() => IsScreenLockTimerReading);
            }
        }

        public bool IsLogoUpdating
        {
            get { return m_isLogoUpdating; }
            private set
            {
                if (m_isLogoUpdating == value) return;

                m_isLogoUpdating = value;
                NotifyOfPropertyChange(() => IsLogoUpdating);
            }
        }

        /// <summary>
        /// Read-only bindable view over m_selectedLogos, so callers cannot change the list
        /// directly.
        /// </summary>
        public DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<TouchPanelLogo> SelectedLogos { get; }

        public bool IsShowConfirmLoadLogo
        {
            get { return m_isShowConfirmLoadLogo; }
            set
            {
                if (m_isShowConfirmLoadLogo == value) return;

                m_isShowConfirmLoadLogo = value;
                NotifyOfPropertyChange(() => IsShowConfirmLoadLogo);
            }
        }

        public bool IsShowDeleteConfirmPopup
        {
            get { return m_isShowDeleteConfirmPopup; }
            set
            {
                if (m_isShowDeleteConfirmPopup == value) return;
                
                m_isShowDeleteConfirmPopup = value;
                NotifyOfPropertyChange(() => IsShowDeleteConfirmPopup);
            }
        }

        public TouchPanelLogo LogoToDelete
        {
            get { return m_logoToDelete; }
            set
            {
                if (m_logoToDelete == value)
                    return;

                m_logoToDelete = value;
                NotifyOfPropertyChange(() => LogoToDelete);
            }
        }

        public bool LogoDeleting
        {
            get { return m_logoDeleting; }
            set
            {
                if (m_logoDeleting == value)
                    return;

                m_logoDeleting = value;
                NotifyOfPropertyChange(() => LogoDeleting);
            }
        }

        #endregion

        #region ctor

        /// <summary>
        /// The logo list is created before subscribing; nothing is evaluated here, so the displayed
        /// values stay at their defaults until the first selection change.
        /// </summary>
        public TouchPanelSettingsPopup(Workspace currentWorkspace, BaseWorkspaceState parent) : base(currentWorkspace)
        {
            m_selectedLogos = new ThreadSafeObservableCollection<TouchPanelLogo>();
            SelectedLogos = m_selectedLogos.AsReadOnly().AsBindable();

            m_parent = parent;
            m_parent.SelectedItemsChanged += onSelectedItemsChanged;
        }

        #endregion

        #region methods

        private void onSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unhooks panels that left the selection so they stop triggering reads; OfType skips
            // selected items that are not touch panels.
            e.OldItems?
                .OfType<ITouchPanelEntity>()
                .ForEach(x => x.PropertyChanged -= touchPanelOnPropertyChanged);

            e.NewItems?
                .OfType<ITouchPanelEntity>()
                .ForEach(x => x.PropertyChanged += touchPanelOnPropertyChanged);
            
            evaluateOnSelectionChanged();
        }

        private void evaluateOnSelectionChanged()
        {
            // When no touch panels are selected this returns early, leaving the shown values and
            // logos from the previous selection while m_touchPanels is now empty.
            m_touchPanels = m_parent.SelectedItems.OfType<ITouchPanelEntity>().ToList();
            if (m_touchPanels.Count == 0) return;
            
            var tp = m_touchPanels[0];
            if (tp == null) return;

            m_selectedLogos.Clear(); 
            if (m_touchPanels.Count == 1)
            {
                // Single panel: going through the setters also runs applyValue, which writes the
                // same values back to that panel.
                IsPasscodeActiveMismatch = false;
                IsPasscodeActive = tp.IsPasscodeActive.EditableState;
                
                PasscodeMismatch = false;
                Passcode = tp.Passcode.EditableState;

                m_selectedLogos.Add(tp.Logo.EditableState);
            }
            else
            {
                // is passcode active
                if (m_touchPanels.All(x => x.IsPasscodeActive.EditableState == tp.IsPasscodeActive.EditableState))
                {
                    IsPasscodeActiveMismatch = false;
                    m_isPasscodeActive = tp.IsPasscodeActive.EditableState;
                }
                else
                {
                    IsPasscodeActiveMismatch = true;
                    m_isPasscodeActive = false;
                }
                NotifyOfPropertyChange(() => IsPasscodeActive);

                // passcode
                if (m_touchPanels.Any(x => x.Passcode.EditableState != tp.Passcode.EditableState))
                {
                    PasscodeMismatch = true;
                    m_passcode = string.Empty;
                }
                else
                {
                    PasscodeMismatch = false;
                    m_passcode = tp.Passcode.EditableState;
                }
                NotifyOfPropertyChange(() => Passcode);

                // One entry per distinct logo; for example, two panels on logo A and one on B give
                // two entries.
                m_selectedLogos.AddRange(m_touchPanels.Select(x => x.Logo.EditableState).Distinct());
            }
        }

        private void touchPanelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only while the drop-down is open and only to LinkState. IsDeviceOffline is
            // true when no panel is selected or any panel is not Established; for example, three
            // panels with two Established gives 2 != 3, so offline.
            if (IsSettingsDropDownOpen && e.PropertyName == nameof(ITouchPanelEntity.LinkState))
            {
                IsDeviceOffline = m_touchPanels.Count == 0 || m_touchPanels.Count != m_touchPanels.Count(t => t.LinkState == LinkState.Established);
                readScreenLockTimerRemoteValues();
            }
        }
        


        private void applyValue(string operation)
        {
            // Keyed by property name; "Logo" is a literal because this class has no Logo property.
            switch (operation)
            {
                case nameof(IsPasscodeActive):
                    // Writes to every selected panel, whatever its link state.
                    m_touchPanels.ForEach(x => x.IsPasscodeActive.EditableState = IsPasscodeActive);
                    break;
                case nameof(Passcode):
                    m_touchPanels.ForEach(x => x.Passcode.EditableState = Passcode);
                    break;
                case nameof(ScreenLockTimer):
                    if (ScreenLockTimer == null) break;

                    // The flag is set on the caller's thread before the task starts and cleared in
                    // finally, even when a command fails.
                    IsScreenLockTimerUpdating = true;
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // Connected panels are captured first. Every panel gets the new
                            // EditableState, but only the connected ones are sent the device
                            // command, and all the commands are awaited together. A failure from
                            // any of them is logged.
                            var connectedTP = m_touchPanels.Where(t => t.LinkState == LinkState.Established).ToList();
                            m_touchPanels.ForEach(x => x.ScreenLockTimer.EditableState = ScreenLockTimer.Value);

                            if (connectedTP.Count > 0)
                            {
                                var tasks = new Task[connectedTP.Count];
                                for (var i = 0; i < tasks.Length; i++)
                                {
                                    var t = connectedTP[i];
                                    tasks[i] = InstallationSystemCommandsHelper.SetTouchPanelScreenLockTimer(t, ScreenLockTimer.Value);
                                }
                                Task.WaitAll(tasks);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.WriteError(ex.GetLogMessage("Error setting wallmount screen lock timer"));
                        }
                        finally
                        {
                            IsScreenLockTimerUpdating = false;
                        }
                    });
                    break;
                case "Logo":
                    IsLogoUpdating = true;
                    Task.Factory.StartNew(() =>
                    {
                        // Uses the first selected logo, or the default logo when none is selected,
                        // and clears the updating flag once every panel has been written.
                        var logo = m_selectedLogos.FirstOrDefault() ?? TouchPanelLogo.DefaultLogo;
                        m_touchPanels.ForEach(x => x.Logo.EditableState = logo);
                        IsLogoUpdating = false;
                    });
                    break;
            }
        }

        private async void readScreenLockTimerRemoteValues()
        {
            if (m_touchPanels.Count == 0)
                return;

            IsScreenLockTimerReading = true;
            // Cancels any earlier read's source. Passing the token to StartNew only stops a task
            // that has not started yet; the loop itself never checks it.
            m_screenLockTimerCancellationToken?.Cancel();
            m_screenLockTimerCancellationToken = new CancellationTokenSource();
            m_screenLockTimerReaderTask = Task.Factory.StartNew(() =>
            {
                var connectedTP = m_touchPanels.Where(t => t.LinkState == LinkState.Established).ToList();
                var tasks = new Task[connectedTP.Count];
                for (int i = 0; i < tasks.Length; i++)
                {
                    var t = connectedTP[i];
                    // Result blocks until this panel's read completes, so connected panels are
                    // read one after another and each value is stored before the next read starts.
                    var task = InstallationSystemCommandsHelper.GetTouchPanelScreenLockTimer(t);
                    t.ScreenLockTimer.EditableState = task.Result;
                    tasks[i] = task;
                }

                Task.WaitAll(tasks);

                // Offline when any selected panel is not Established.
                IsDeviceOffline = m_touchPanels.Count(t => t.LinkState == LinkState.Established) != m_touchPanels.Count;

                // Collapses to one shown value: a single panel shows its own value, differing
                // panels show null, and matching panels show the shared value. Panels that are not
                // connected keep their previous EditableState in this comparison. A non-null value
                // that differs from the shown one also goes through applyValue and is sent back
                // out.
                var tp = m_touchPanels[0];
                if (tp == null) return;
                if (m_touchPanels.Count == 1)
                    ScreenLockTimer = tp.ScreenLockTimer.EditableState;
                else if (m_touchPanels.Any(x => x.ScreenLockTimer.EditableState != tp.ScreenLockTimer.EditableState))
                    ScreenLockTimer = null;
                else
                    ScreenLockTimer = tp.ScreenLockTimer.EditableState;

                IsScreenLockTimerReading = false;
            }, m_screenLockTimerCancellationToken.Token).ContinueWith(t => t.Dispose());

            try
            {
                await m_screenLockTimerReaderTask;
            }
            catch (Exception ex)
            {
                LogManager.WriteError(ex.GetLogMessage("Error reading wallmount screen lock timer"));
            }
            finally
            {
                // Cleared here as well as inside the task, so the reading indicator ends even when
                // the read fails.
                IsScreenLockTimerReading = false;
            }
        }

        public void SelectLogo(TouchPanelLogo logo, object sender = null, MouseButtonEventArgs e = null)
        {
            // Ignores clicks that come from a PlainButton, clicks made while a logo update is
            // running, and clicks on the logo that is already the only one selected. Otherwise it
            // replaces the selection with this logo and applies it to every panel.
            if ((e as RoutedEventArgs)?.Source is DalroVio.Controls.PlainButton ||
                IsLogoUpdating ||
                (SelectedLogos.Count == 1 && SelectedLogos.Contains(logo)))
                return;

            m_selectedLogos.Clear();
            m_selectedLogos.Add(logo);

            applyValue("Logo");
        }

        public void ShowConfirmLoadLogo() => IsShowConfirmLoadLogo = true;
        public void HideConfirmLoadLogo() => IsShowConfirmLoadLogo = false;

        public void LoadLogo()
        {
            // Asks the user for a PNG file through the dialog service resolved from the IoC
            // container.
            var r = Caliburn.Micro.IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.FileOpen)
            {
                Filter = @"Images (*.PNG)|*.PNG",
                Title = "Select an Image"
            });

            if (!r.WasCanceled)
            {
                // The chosen file is copied to a unique temp file and scaled to 100 by 100 there,
                // leaving the original untouched. The new logo is named after the file without its
                // extension and is selected only if the workspace accepts it.
                var tempPath = TempManager.GetUniqueTempFileName(".png");
                File.Copy(r.SelectedPath, tempPath, true);
                ImagesHelper.ScaleImage(tempPath, 100, 100);
                var logo = new TouchPanelLogo(Path.GetFileNameWithoutExtension(r.SelectedPath), tempPath, TouchPanelLogoType.Custom);

                if (CurrentWorkspace.AddTouchPanelScreenLogo(logo))
                    SelectLogo(logo);

                // The drop-down is reopened on both paths; after a cancelled dialog the load
                // confirmation is shown again.
                IsSettingsDropDownOpen = true;
                return;
            }

            IsSettingsDropDownOpen = true;
            ShowConfirmLoadLogo();
        }
        
        public void ShowConfirmDeletePopup(TouchPanelLogo logo)
        {
            // Remembers the logo so DeleteLogo knows what to remove once the user confirms.
            LogoToDelete = logo;
            IsShowDeleteConfirmPopup = true;
        }

        public void HideConfirmDeletePopup()
        {
            LogoToDelete = null;
            IsShowDeleteConfirmPopup = false;
        }

        public async Task DeleteLogo()
        {
            // Does nothing when no logo was chosen for deletion.
            if (m_logoToDelete == null) return;

            LogoDeleting = true;
            IsShowDeleteConfirmPopup = false;

            // LogoDeleting stays true for a fixed two-second delay before the logo is removed.
            await Task.Delay(2000);

            CurrentWorkspace.RemoveTouchPanelScreenLogo(m_logoToDelete);

            m_selectedLogos.Clear();
            // Re-reads each selected panel's current logo to rebuild the shown list after the
            // removal.
            m_selectedLogos.AddRange(m_touchPanels.Select(x => x.Logo.EditableState).Distinct());

            LogoDeleting = false;
            LogoToDelete = null;
        }
        
        #endregion
    }
}
