/*
 * Walks the user through a list of cloud project desync cases one at a time. Setup takes the list
 * from a RefreshCloudDesyncEventArgs and selects the first entry, and the Actual* properties
 * mirror the selected entry for editing. ConfirmVersion writes the chosen action, and for a rename
 * the new name, back into that entry before moving on. SkipVersion moves on without writing
 * anything, and after the last entry the screen closes. IsValidVersionName is recomputed whenever
 * the entry, the action or the name changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

using Caliburn.Micro;

using DalroVio.Audio.Projects.Cloud.EventsArgs;
using DalroVio.Audio.Projects.Enums;
using DalroVio.Globalization;
using DalroVio.Globalization.Interfaces;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.Windows;

using Armonia.UI.ViewModels;

namespace Armonia.UI.ViewModels.CloudDesync
{
    /// <summary>
    /// Exported through MEF under ICloudProjectsDesyncBox; Setup must be called before anything
    /// else, since every other member works on ToResolveArgs.
    /// </summary>
    [Export(typeof(ICloudProjectsDesyncBox))]
    public class CloudProjectsDesyncBox : LocalizableScreen, ICloudProjectsDesyncBox
    {
        private List<CloudProjectDesyncEventArgs> m_toResolveArgs;
        /// <summary>
        /// Entries are edited in place, so the caller finds the results in its own list after the
        /// box closes.
        /// </summary>
        public List<CloudProjectDesyncEventArgs> ToResolveArgs
        {
            get => m_toResolveArgs;
            set
            {
                if (m_toResolveArgs == value) return;
                m_toResolveArgs = value;
                NotifyOfPropertyChange(nameof(ToResolveArgs));
            }
        }

        private bool m_canCancel;
        public bool CanCancel
        {
            get => m_canCancel;
            set
            {
                if (m_canCancel == value) return;
                m_canCancel = value;
                NotifyOfPropertyChange(nameof(CanCancel));
            }
        }

        private CloudProjectDesyncEventArgs m_actualVersion;
        public CloudProjectDesyncEventArgs ActualVersion
        {
            get => m_actualVersion;
            set
            {
                if (m_actualVersion == value) return;
                m_actualVersion = value;
                NotifyOfPropertyChange(nameof(ActualVersion));
                updateIsValidVersionName();
            }
        }

        private string m_actualVersionName;
        public string ActualVersionName
        {
            get => m_actualVersionName;
            set
            {
                if (m_actualVersionName == value) return; 
                m_actualVersionName = value;
                NotifyOfPropertyChange(nameof(ActualVersionName));
                updateIsValidVersionName();
            }
        }

        private CloudProjectDesynchResult m_actualVersionAction;
        public CloudProjectDesynchResult ActualVersionAction
        {
            get => m_actualVersionAction;
            set
            {
                if (m_actualVersionAction == value) return;
                m_actualVersionAction = value;
                NotifyOfPropertyChange(nameof(ActualVersionAction));
                updateIsValidVersionName();
            }
        }

        private bool m_isValidVersionName;
        public bool IsValidVersionName
        {
            get => m_isValidVersionName;
            set
            {
                if (m_isValidVersionName == value) return;
                m_isValidVersionName = value;
                NotifyOfPropertyChange(nameof(IsValidVersionName));
            }
        }

        /// <summary>
        /// Position of ActualVersion within ToResolveArgs; SkipVersion advances from it.
        /// </summary>
        private int m_actualVersionIndex;
        public int ActualVersionIndex
        {
            get => m_actualVersionIndex;
            set
            {
                if (m_actualVersionIndex == value) return;
                m_actualVersionIndex = value;
                NotifyOfPropertyChange(nameof(ActualVersionIndex));
            }
        }


        /// <summary>
        /// The entry is set before its action and name so validity is checked against the new
        /// entry's old project name; each of these setters recomputes validity along the way.
        /// </summary>
        private void selectVersion(int index)
        {
            ActualVersionIndex = index;
            ActualVersion = ToResolveArgs[index];
            ActualVersionAction = ActualVersion.Result;
            ActualVersionName = ActualVersion.NewVersionName;
        }

        private void updateIsValidVersionName()
        {
            // Only a rename can be invalid: the name must be non-blank and differ from the old
            // project version name, so renaming to the name it already has is rejected; any other
            // action counts as valid.
            IsValidVersionName = ActualVersionAction == CloudProjectDesynchResult.Rename ?
                !string.IsNullOrWhiteSpace(ActualVersionName) && ActualVersionName != ActualVersion?.OldProjectVersion?.Name :
                true;
        }

        public void ConfirmVersion()
        {
            // Edits to the name are discarded unless the action is Rename.
            if (ActualVersionAction == CloudProjectDesynchResult.Rename)
            {
                ActualVersion.NewVersionName = ActualVersionName;
            }
            ActualVersion.Result = ActualVersionAction;

            SkipVersion();
        }

        public void SkipVersion()
        {

            var actualIndex = ActualVersionIndex + 1; 

            // Moving past the last entry closes the box; otherwise the next entry is loaded for
            // editing.
            if (actualIndex >= ToResolveArgs.Count)
            {
                TryClose();
            }
            else
            {
                selectVersion(actualIndex);
            }
        }

        public void Setup(object context)
        {
            var ctx = context as RefreshCloudDesyncEventArgs;
            // Any other context type, or null, is rejected.
            if (ctx == null) throw new ArgumentException("Invalid context", nameof(context));

            ToResolveArgs = ctx.CloudProjects;
            CanCancel = ctx.CanCancel;

            selectVersion(0);
        }


    }
}
