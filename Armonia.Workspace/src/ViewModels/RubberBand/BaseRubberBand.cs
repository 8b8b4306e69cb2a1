/*
 * Base view model for rubber bands bound to one workspace state. The constructor checks the parent
 * through the abstract IsWorkspaceStateSupported and forwards the parent's SelectedItemsChanged
 * and PropertyChanged to virtual handlers, which are detached on Dispose(true). A per-instance
 * clipboard copies every public property marked [InClipboard] into a dictionary by reflection, and
 * on paste writes the values back after a Yes/No confirmation. The CanCopy, CanPaste, IsCopied and
 * OverallMismatch flags are chained through the Update* methods and overridable Evaluate* hooks.
 * Deactivation empties the clipboard.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.States;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.MessageBoxes;
using Caliburn.Micro;
using DalroVio.Extensions;

namespace Armonia.Workspace.ViewModels.RubberBand
{
    public abstract class BaseRubberBand : ActivablePropertyChangedBase, IDisposable
    {
        #region Nested Classes

        /// <summary>
        /// Marks a public property whose value InternalCopyInClipboard captures by name and
        /// InternalPasteFromClipboard writes back; the attribute carries no data.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
        protected class InClipboardAttribute : Attribute
        {
            #region Constructors

            public InClipboardAttribute() { }

            #endregion Constructors
        }

        #endregion Nested Classes

        #region Fields

        private bool m_canCopy;

        private bool m_canPaste;

        private bool m_isCopied;

        private bool m_overallMismatch;

        private bool m_pasteAlarm;
        /// <summary>
        /// Holds copied property values keyed by property name. Each instance keeps its own
        /// dictionary, so a paste restores values copied from the same object.
        /// </summary>
        protected Dictionary<string, object> m_clipboard = new();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Starts false and changes only through UpdateCanCopy, which also runs when
        /// OverallMismatch actually changes. Because that setter returns early on an unchanged
        /// value, UpdateOverallMismatch with the default false result leaves CanCopy false.
        /// </summary>
        public bool CanCopy
        {
            get => m_canCopy;
            private set
            {
                if (m_canCopy == value)
                    return;

                m_canCopy = value;
                NotifyOfPropertyChange(nameof(CanCopy));
            }
        }

        public bool CanPaste
        {
            get => m_canPaste;
            private set
            {
                if (m_canPaste == value)
                    return;

                m_canPaste = value;
                NotifyOfPropertyChange(nameof(CanPaste));
            }
        }

        protected Workspace CurrentWorkspace => Parent.CurrentWorkspace;

        public bool IsCopied
        {
            get => m_isCopied;
            private set
            {
                if (m_isCopied == value)
                    return;

                m_isCopied = value;
                NotifyOfPropertyChange(nameof(IsCopied));
            }
        }

        public bool OverallMismatch
        {
            get => m_overallMismatch;
            private set
            {
                if (m_overallMismatch == value)
                    return;

                m_overallMismatch = value;
                NotifyOfPropertyChange(nameof(OverallMismatch));

                // Copy availability depends on the mismatch, so it is recomputed right after the
                // new value is published.
                UpdateCanCopy();
            }
        }

        protected BaseWorkspaceState Parent { get; }

        public bool PasteAlarm
        {
            get => m_pasteAlarm;
            set
            {
                if (m_pasteAlarm == value) return;

                m_pasteAlarm = value;
                NotifyOfPropertyChange(nameof(PasteAlarm));
            }
        }

        #endregion Properties

        #region Constructors

        protected BaseRubberBand(BaseWorkspaceState parent)
        {
            // IsWorkspaceStateSupported is an override called from this constructor, before any
            // derived constructor body runs, so it must judge only its argument.
            if (!IsWorkspaceStateSupported(parent))
                throw new ArgumentException("Workspace state not supported");

            Parent = parent;
            // Subscribes to the parent's events; Dispose(true) removes them again.
            AttachWorkspaceStateEvents();
        }

        /// <summary>
        /// Implement finalization code for this real base class
        /// see IDisposable pattern implementation:
        /// https://msdn.microsoft.com/en-us/library/42b9tyds.aspx
        /// https://msdn.microsoft.com/en-us/library/ms244737.aspx
        /// </summary>
        ~BaseRubberBand()
        {
            // Runs only if Dispose was never called. Passing false skips event detaching, which
            // the base performs only when disposing.
            Dispose(false);
        }

        #endregion Constructors

        #region Methods

        protected abstract bool IsWorkspaceStateSupported(BaseWorkspaceState state);

        protected virtual void WorkspaceState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected virtual void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        protected void AttachWorkspaceStateEvents()
        {
            // this method is used in constructor
            // make sure that detach/attach are called in the correct order
            DetachWorkspaceStateEvents();

            // A null parent, as EmptyRubberBand uses, subscribes to nothing.
            if (Parent == null)
                return;

            Parent.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
            Parent.PropertyChanged += WorkspaceState_PropertyChanged;
        }

        protected void DetachWorkspaceStateEvents()
        {
            if (Parent == null)
                return;

            Parent.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
            Parent.PropertyChanged -= WorkspaceState_PropertyChanged;
        }

        /// <summary>
        /// Implement disposal code for this real base class
        /// see IDisposable pattern implementation:
        /// https://msdn.microsoft.com/en-us/library/42b9tyds.aspx
        /// https://msdn.microsoft.com/en-us/library/ms244737.aspx
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // detach all events
                DetachWorkspaceStateEvents();
            }
        }
        /// <summary>
        /// The default rules chain the flags: a mismatch blocks copying, and pasting needs a prior
        /// copy that stored something. Derived classes can add conditions.
        /// </summary>
        protected virtual bool EvaluateCanCopy() => !OverallMismatch;

        protected virtual bool EvaluateCanPaste() => IsCopied;

        protected virtual bool EvaluateOverallMismatch() => false;

        /// <summary>
        /// An override returning false leaves IsCopied and CanPaste unchanged in ClearInClipboard.
        /// </summary>
        protected virtual bool InternalClearInClipboard()
        {
            m_clipboard.Clear();

            return true;
        }

        protected virtual bool InternalCopyInClipboard()
        {
            m_clipboard.Clear();

            // Reflection reads the public properties of the runtime type, so marked properties of
            // derived classes are captured too. For example, a band whose only marked property is
            // IsRelativeMode set to true stores one entry, IsRelativeMode mapped to true.
            var properties = GetType().GetProperties().Where(w => w.GetCustomAttributes(typeof(InClipboardAttribute)).Any());
            foreach (var property in properties)
            {
                m_clipboard.Add(property.Name, property.GetValue(this));
            }

            return true;
        }

        protected virtual bool InternalPasteFromClipboard()
        {
            // Each stored value goes back through the property's setter, so setter side effects
            // such as change notifications run; properties whose names are not keys are left
            // alone.
            var properties = GetType().GetProperties().Where(w => m_clipboard.Select(s => s.Key).Contains(w.Name));
            foreach (var property in properties)
            {
                var value = m_clipboard[property.Name];
                property.SetValue(this, value);
            }

            return true;
        }

        protected override void OnDeactivate(bool close)
        {
            // Leaving the rubber band discards any copied values before the base deactivation.
            ClearInClipboard();

            base.OnDeactivate(close);
        }

        public void ClearInClipboard()
        {
            if (!InternalClearInClipboard())
                return;

            // With the default EvaluateCanPaste this makes CanPaste false.
            IsCopied = false;
            UpdateCanPaste();
        }

        public void CopyInClipboard()
        {
            if (!CanCopy)
                return;

            if (!InternalCopyInClipboard())
                return;

            // A copy that found no marked properties counts as nothing copied, so IsCopied stays
            // false, and with it the default CanPaste.
            IsCopied = m_clipboard.Count > 0;

            UpdateCanPaste();
        }

        /// <summary>
        /// Called in BaseWorkspaceState when an entity inside ListBox (SpeakerFlow, AmpFlow, GroupsView) has been double clicked.
        /// To be overridden with the desired behaviour
        /// </summary>
        public virtual void OnEntityMouseDoubleClick(ContentControl entityControl, MouseButtonEventArgs args)
        {
        }

        /// <summary>
        /// Called in BaseWorkspaceState when an entity inside ListBox (SpeakerFlow, AmpFlow, GroupsView) has been clicked.
        /// To be overridden with the desired behaviour
        /// </summary>
        public virtual void OnEntityPreviewMouseLeftButtonDown(ContentControl entityControl, MouseButtonEventArgs args)
        {
        }

        /// <summary>
        /// Called when the mouse wheel turns over an entity shown outside the columns (the global bar).
        /// To be overridden with the desired behaviour
        /// </summary>
        public virtual void OnEntityPreviewMouseWheel(ContentControl entityControl, MouseWheelEventArgs args)
        {
        }

        /// <summary>
        /// Called in BaseWorkspaceState when the leftListBox (SpeakerFlow, GroupsView) is being cleared.
        /// To be overridden with the desired behaviour
        /// </summary>
        public virtual void OnItemClearing()
        {
        }

        public void PasteFromClipboard()
        {
            if (!CanPaste)
                return;

            // Pasting overwrites current values, so the user confirms first in a Yes/No box whose
            // default is No; any answer but Yes aborts.
            var message = LocalizationManager.GetResource<string>(TextKeysWorkspace.TEXT_DescriptionPasteConfirm);
            var title = LocalizationManager.GetResource<string>(TextKeysWorkspace.TEXT_TitlePasteConfirm);

            var uiService = IoC.Get<ShowAdvancedMessageBox>();
            var result = uiService(message, title, AdvancedMessageBoxButton.YesNo, System.Windows.MessageBoxImage.Information, AdvancedMessageBoxResult.No);

            if (!result.Equals(AdvancedMessageBoxResult.Yes))
                return;

            // The clipboard is not emptied after pasting, so the same values can be pasted again.
            // The boolean result is not checked here.
            InternalPasteFromClipboard();
        }

        public void UpdateCanCopy() => CanCopy = EvaluateCanCopy();

        public void UpdateCanPaste() => CanPaste = EvaluateCanPaste();

        public void UpdateOverallMismatch() => OverallMismatch = EvaluateOverallMismatch();

        #endregion Methods
        #region IDisposable Support
        /// <summary>
        /// Detaches the parent events and suppresses the finalizer, whose only work would be
        /// Dispose(false).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support
    }
}
