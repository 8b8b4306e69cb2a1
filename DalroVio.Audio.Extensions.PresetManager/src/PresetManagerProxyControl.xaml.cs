/*
 * Shows the macro actions of a PresetManagerProxyFeature and wires import, open, reload and
 * playback commands to it. The control keeps its own observable mirror of the feature's
 * Macro.Actions and exposes it read-only through the Actions dependency property. The mirror is
 * rebuilt whenever the data context changes and refilled on Loaded. After that a CollectionChanged
 * handler keeps it in step and marshals updates onto the UI thread. That handler is attached on
 * data context change and on Loaded, and detached on Unloaded or when the old data context is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.Macroing;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.Utilities;

namespace DalroVio.Audio.Extensions.PresetManager
{
    /// <summary>
    /// Represents the proxy user control for a <see cref="PresetManagerProxyFeature"/>.
    /// </summary>
    [SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
    public partial class PresetManagerProxyControl
    {
        #region DependencyProperties

        /// <summary>
        /// Read-only registration, so only this control can set Actions through the key; the
        /// default is the shared empty collection, so bindings see an empty list until a data
        /// context change assigns a real view.
        /// </summary>
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly("Actions", typeof(SimpleReadOnlyObservableCollection<MacroAction>), typeof(PresetManagerProxyControl), new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<MacroAction>.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>Defines the <see cref="ActionsProperty"/> dependency property.</summary>
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        #endregion

        #region Fields

        /// <summary>
        /// Mutable mirror of the feature's actions that Actions wraps read-only; it is replaced,
        /// not cleared, on each data context change.
        /// </summary>
        private SimpleObservableCollection<MacroAction> m_Actions;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the actions within the root macro.
        /// </summary>
        public SimpleReadOnlyObservableCollection<MacroAction> Actions
        {
            get { return (SimpleReadOnlyObservableCollection<MacroAction>)GetValue(ActionsProperty); }
            private set { SetValue(ActionsPropertyKey, value); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public PresetManagerProxyControl()
        {
            InitializeComponent();
            m_Actions = new SimpleObservableCollection<MacroAction>();
            DataContextChanged += OnDataContextChanged;
            Loaded += PresetManagerProxyControl_Loaded;
            Unloaded += PresetManagerProxyControl_Unloaded;
        }

        #endregion

        #region Methods

        private void PresetManagerProxyControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches so the feature's collection no longer updates this control while it is
            // unloaded.
            if (DataContext is PresetManagerProxyFeature proxyFeature)
            {
                proxyFeature.Macro.Actions.CollectionChanged -= OnActionsCollectionChanged;
            }
        }

        private void PresetManagerProxyControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is PresetManagerProxyFeature proxyFeature)
            {
                // Removing before adding keeps exactly one subscription even if Loaded fires
                // repeatedly or OnDataContextChanged has already subscribed.
                proxyFeature.Macro.Actions.CollectionChanged -= OnActionsCollectionChanged;
                proxyFeature.Macro.Actions.CollectionChanged += OnActionsCollectionChanged;

                // Refills the current mirror from the source, picking up changes made while the
                // control was unloaded.
                m_Actions.Clear();
                m_Actions.AddRange(proxyFeature.Macro.Actions);
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is PresetManagerProxyFeature oldPresetManagerProxyFeature)
            {
                oldPresetManagerProxyFeature.Macro.Actions.CollectionChanged -= OnActionsCollectionChanged;
            }

            // A new collection is created rather than cleared, and Actions is then pointed at a
            // fresh read-only view of it; when the new data context is not a feature the list ends
            // up empty.
            m_Actions = new SimpleObservableCollection<MacroAction>();
            if (e.NewValue is PresetManagerProxyFeature newPresetManagerProxyFeature)
            {
                newPresetManagerProxyFeature.Macro.Actions.CollectionChanged += OnActionsCollectionChanged;
                m_Actions.AddRange(newPresetManagerProxyFeature.Macro.Actions);
            }

            Actions = m_Actions.AsReadOnlyObservable();
         }

        /// <summary>
        /// Handles the event if <pararef name="sender"/> raised the corresponding event.s
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event args.</param>
        private void OnActionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Applies the change incrementally: removed items come out first, then new items are
            // appended at the end, so a Replace of B by X in [A, B, C] gives [A, C, X]. A Reset
            // only clears the mirror.
            Action act = () =>
                {
                    if (e.Action != NotifyCollectionChangedAction.Reset)
                    {
                        //Check if anything was removed
                        if (e.OldItems != null)
                        {
                            foreach (MacroAction actionToRemove in e.OldItems)
                            {
                                m_Actions.Remove(actionToRemove);
                            }
                        }

                        //Check if anything was added
                        if (e.NewItems != null)
                        {
                            foreach (MacroAction actionToAdd in e.NewItems)
                            {
                                m_Actions.Add(actionToAdd);
                            }
                        }
                    }
                    else
                    {
                        m_Actions.Clear();
                    }
                };

            //We cannot access a DependencyProperty on another thread
            if (Thread.CurrentThread != Dispatcher.Thread)
            {
                // BeginInvoke queues the update asynchronously, so changes raised on other threads
                // are applied later on the UI thread in the order they were queued.
                Dispatcher.BeginInvoke(act);
            }
            else
            {
                act();
            }
        }

        /// <summary>
        /// Asks for a file through the path dialog service and passes the chosen path to Load with
        /// ask set to true; a cancelled dialog does nothing.
        /// </summary>
        private void ImportList()
        {
            SelectedPathDialogResult result = IoC.Get<ShowSelectPathDialog>().Invoke(new SelectPathDialogOptions(SelectPathDialogMode.OpenFile)
                {
                    Filter = "Text files (*.txt)|*.txt|All files|*.*",
                    Title = "Select a file to be imported..."
                });

            if (!result.WasCanceled)
            {
                Load(result.SelectedPath, true);
            }
        }

        private static void Load(string path, bool ask)
        {
        }

        private void Open()
        {
            if (DataContext is PresetManagerProxyFeature proxyFeature)
            {
                // Opens the source of the last imported list; nothing happens when none is
                // recorded.
                var lastImportListSource = proxyFeature.LastImportListSource;
                if (!string.IsNullOrEmpty(lastImportListSource))
                {
                    LinkOpener.TryOpenPath(lastImportListSource);
                }
            }
        }

        private static void Play(PresetManagerProxyFeature feature)
        {
            // A null feature makes each of these calls a no-op.
            feature?.Macro.Play();
        }

        private static void Pause(PresetManagerProxyFeature feature)
        {
            feature?.Macro.Pause();
        }

        private static void Stop(PresetManagerProxyFeature feature)
        {
            feature?.Macro.Stop();
        }

        #endregion
        #region EventHandling

        private void commandBindingImportList_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            // Import is always enabled, whatever the data context is.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingImportList_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            ImportList();
            e.Handled = true;
        }

        private void commandBindingOpen_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            // Open and Reload are only available once the feature records a last import source.
            e.CanExecute = DataContext is PresetManagerProxyFeature proxyFeature && !string.IsNullOrEmpty(proxyFeature.LastImportListSource);
            e.Handled = true;
        }

        private void commandBindingOpen_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            Open();
        }

        private void commandBindingReload_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DataContext is PresetManagerProxyFeature proxyFeature && !string.IsNullOrEmpty(proxyFeature.LastImportListSource);
            e.Handled = true;
        }

        private void commandBindingReload_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            // Reload takes the feature from the command parameter rather than the data context, so
            // nothing is reloaded when the parameter is not a PresetManagerProxyFeature; ask is
            // false here.
            if (e.Parameter is PresetManagerProxyFeature proxyFeature)
            {
                Load(proxyFeature.LastImportListSource, false);
            }
        }

        private void commandBindingPlay_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            // Playback commands are always enabled, since Play, Pause and Stop tolerate a missing
            // feature.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingPlay_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            // The as cast yields null for any other data context, which Play turns into a no-op.
            Play(DataContext as PresetManagerProxyFeature);
            e.Handled = true;
        }

        private void commandBindingPause_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingPause_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            Pause(DataContext as PresetManagerProxyFeature);
            e.Handled = true;
        }

        private void commandBindingStop_CanExecute(object sender, [NotNull] CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void commandBindingStop_Executed(object sender, [NotNull] ExecutedRoutedEventArgs e)
        {
            Stop(DataContext as PresetManagerProxyFeature);
            e.Handled = true;
        }

        #endregion
    }
}
