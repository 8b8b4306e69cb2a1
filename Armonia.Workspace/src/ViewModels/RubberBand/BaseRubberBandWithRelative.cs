/*
 * Adds a relative mode to rubber bands. IsRelativeMode is copied and pasted with the clipboard and
 * reported to derived classes through OnIsRelativeModeChanged. Two further settings describe how
 * linked relative items take an absolute value. Relative mode is switched off whenever the audio
 * system management service reports a load or a reset, and those subscriptions are dropped on
 * disposal.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using System.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public abstract class BaseRubberBandWithRelative : BaseRubberBand
    {
        #region Ctors
        protected BaseRubberBandWithRelative(BaseWorkspaceState parent) : base(parent)
        {
            // Both handlers reset IsRelativeMode, so a system that has just been loaded or reset
            // starts in absolute mode.
            IoC.Get<IAudioSystemManagementService>().AudioSystemLoaded += AudioSystemManagementService_AudioSystemLoaded;
            IoC.Get<IAudioSystemManagementService>().AudioSystemReset += AudioSystemManagementService_AudioSystemReset;
        }

        private void AudioSystemManagementService_AudioSystemLoaded(object sender, System.EventArgs e)
        {
            IsRelativeMode = false;
        }

        private void AudioSystemManagementService_AudioSystemReset(object sender, System.EventArgs e)
        {
            IsRelativeMode = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes regardless of the disposing flag, then lets the base detach the
            // workspace state events.
            IoC.Get<IAudioSystemManagementService>().AudioSystemLoaded -= AudioSystemManagementService_AudioSystemLoaded;
            IoC.Get<IAudioSystemManagementService>().AudioSystemReset -= AudioSystemManagementService_AudioSystemReset;

            base.Dispose(disposing);
        }
        #endregion Ctors

        #region Properties
        public enum AbsoluteValueForLinkedRelativeModeEnum
        {
            Minor,
            Maximum,
            Average
        }

        /// <summary>
        /// Defaults to Minor, the enum's first member.
        /// </summary>
        private AbsoluteValueForLinkedRelativeModeEnum m_absoluteValueForLinkedRelativeMode;

        public AbsoluteValueForLinkedRelativeModeEnum AbsoluteValueForLinkedRelativeMode
        {
            get => m_absoluteValueForLinkedRelativeMode;
            set
            {
                if (m_absoluteValueForLinkedRelativeMode == value)
                    return;

                m_absoluteValueForLinkedRelativeMode = value;
                NotifyOfPropertyChange(nameof(AbsoluteValueForLinkedRelativeMode));
            }
        }

        private bool m_isRelativeMode;

        /// <summary>
        /// Marked for the clipboard, so a paste writes it through this setter and can trigger
        /// OnIsRelativeModeChanged.
        /// </summary>
        [InClipboard]
        public bool IsRelativeMode
        {
            get => m_isRelativeMode;
            set
            {
                if (m_isRelativeMode == value)
                    return;

                m_isRelativeMode = value;
                NotifyOfPropertyChange(nameof(IsRelativeMode));

                // Called only when the value actually changes, after the notification has gone
                // out.
                OnIsRelativeModeChanged();
            }
        }

        private bool m_useAbsoluteValueForLinkedRelativeItems;

        public bool UseAbsoluteValueForLinkedRelativeItems
        {
            get => m_useAbsoluteValueForLinkedRelativeItems;
            set
            {
                if (m_useAbsoluteValueForLinkedRelativeItems == value)
                    return;

                m_useAbsoluteValueForLinkedRelativeItems = value;
                NotifyOfPropertyChange(nameof(UseAbsoluteValueForLinkedRelativeItems));
            }
        } 
        #endregion Properties
    
        #region Methods

        protected virtual void OnIsRelativeModeChanged()
        {
        }
        #endregion Methods
    }
}
