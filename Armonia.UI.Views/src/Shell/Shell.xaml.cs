/*
 * Code-behind for the main WPF window. It tunes tooltip timing, keeps keyboard focus on the window
 * (or on an open access login window), and handles the title bar, the window buttons and the F1–F4
 * keys. Its many routed-command handlers come in CanExecute/Executed pairs: each unpacks
 * e.Parameter and passes it to the matching member of the IShell or IAudioSystemManagementService
 * resolved from Caliburn.Micro's IoC container. For the entity/node commands, GetContentCollection
 * turns a list of ContentControl containers into their Content first. The link and bypass-input-EQ
 * commands ask for confirmation until the user ticks "do not ask", which instance flags remember
 * for the life of the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Caliburn.Micro;
using Armonia.Common;
using Armonia.UI.Shell;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows;
using System.Windows.Threading;
using System.Xml;
using System.IO;
using Armonia.UI.Views.AccessManagerLogin;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using DalroVio.Audio.Projects;
using Constants = DalroVio.Audio.Entities.Presets.Constants;

namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : Window
    {
        /// <summary>
        /// Application data folder, read once from IApplicationInfo in the constructor.
        /// </summary>
        private string m_appDataDirectory;
        /// <summary>
        /// Maps each window Guid found in a layout XML string to a copy of that layout in which the
        /// other Window elements are removed. Starts empty and is replaced as a whole by
        /// BuildLayoutCaches.
        /// </summary>
        private Dictionary<Guid, string> m_LayoutCache;

        /// <summary>
        /// Becomes true once the user ticks "do not ask" in the bypass-input-EQ question. From then
        /// on OnBypassInputEq proceeds as if Yes had been answered.
        /// </summary>
        private bool m_AvoidBypassQuestion;
        private bool m_AvoidMuteQuestion;
        /// <summary>
        /// Same role as m_AvoidBypassQuestion, for the link/unlink question in OnApplyLink.
        /// </summary>
        private bool m_AvoidLinkQuestion;


        public Shell()
        {
            // Must run first, because it creates the XAML-named elements (such as MenuBtn) that
            // later code touches.
            InitializeComponent();
            m_LayoutCache = new Dictionary<Guid, string>();

            // Resolved from the Caliburn.Micro container, so the bootstrapper must be configured
            // before this window is constructed.
            IApplicationInfo appInfo = IoC.Get<IApplicationInfo>();
            m_appDataDirectory = appInfo.AppDataDirectory;

            Loaded += Shell_Loaded;
            // These overrides change the tooltip defaults for every FrameworkElement in the
            // process: a 300 ms delay, and a duration of Int32.MaxValue ms, so tooltips stay until
            // the mouse leaves. WPF throws when metadata is overridden twice for the same type, so
            // this constructor can succeed only once per AppDomain.
            ToolTipService.InitialShowDelayProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(300));
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(Int32.MaxValue));
        }

        /// <summary>
        /// Moves focus to the first focusable element in tab order once the window has loaded, so
        /// keyboard input reaches the window without a click.
        /// </summary>
        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            MoveFocus(request);
        }

        /// <summary>
        /// Whenever the shell is activated, an open AccessManagerLogin window is activated again so
        /// that it comes forward. The helper returns null when no such window exists. The shell
        /// then takes focus.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            AccessManagerLogin.AccessManagerLogin login = VisualTreeHelper.FindWindow<AccessManagerLogin.AccessManagerLogin>();
            if (login != null) { login.Activate(); }
            Focus();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Each time IsEnabled turns true, the window takes focus back, so keyboard handling
            // resumes immediately.
            if (e.Property == Shell.IsEnabledProperty && IsEnabled) { Focus(); }
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Runs after the XAML content exists, so MenuBtn and its ContextMenu are available. The
        /// menu opens anchored under the button and shifted 20 px right, not at the mouse position.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.MenuBtn.ContextMenu.PlacementTarget = MenuBtn;
            this.MenuBtn.ContextMenu.Placement = PlacementMode.Bottom;
            this.MenuBtn.ContextMenu.HorizontalOffset = 20;


        }

        /// <summary>
        /// Builds the layout cache in two passes. First an XmlTextReader collects the Guid
        /// attribute of every Window element that has more than one attribute. Then, for each Guid,
        /// a regex strips every other window's element from a copy of the whole string. Malformed
        /// XML makes Read throw before the assignment at the end, so the previous cache is kept.
        /// </summary>
        private void BuildLayoutCaches(string layoutString)
        {
            List<Guid> layoutGuids = new List<Guid>();
            int windowCount = 0;

            using (StringReader stringReader = new StringReader(layoutString))
            using (XmlTextReader reader = new XmlTextReader(stringReader))
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && String.Equals(reader.Name, "Window") && reader.AttributeCount > 1)
                    {
                        Guid currentGuid;
                        // Elements whose Guid attribute is missing or not parseable are skipped
                        // and get no cache entry.
                        if (Guid.TryParse(reader["Guid"], out currentGuid)) { layoutGuids.Add(currentGuid); }
                        windowCount++;
                    }
                }
            }

            Dictionary<Guid, string> layoutCache = new Dictionary<Guid, string>();
            foreach (Guid guid in layoutGuids)
            {
                // The negative lookahead keeps the element whose Guid equals the current one and
                // removes the rest. Example: for a layout with windows A and B, cache[A] is the
                // layout without B's element. The pattern matches only self-closing elements whose
                // Guid attribute comes first and is followed by a single space and ContentSize.
                // The Guid is formatted in the default "D" form, and (?i) makes the comparison
                // case-insensitive. A duplicate Guid just rewrites the same key.
                layoutCache[guid] = Regex.Replace(
                    layoutString, 
                    String.Format(@"(?i)\<Window\s*Guid\s*=\s*(?!""{0}"")""[^""]*"" ContentSize[^/]*/\>", guid),
                    String.Empty);
            }
            m_LayoutCache = layoutCache;
        }

        #region CommandBinding

        private void OnHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().ShowHelp();
        }

        private void OnShowEntitiesWindowCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while the shell has a main system pane.
            e.CanExecute = IoC.Get<IShell>().MainSystemPane != null;
            e.Handled = true;
        }

        private void OnShowEntitiesWindowExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var shell = IoC.Get<IShell>();
            var pane = shell.MainSystemPane;
            // Repeats the CanExecute condition, so invoking the command with no pane does nothing.
            if (pane != null) { shell.ActivateItem(pane); }
            e.Handled = true;
        }

        private void OnShowAllEntityDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().ShowAllDetails();
            e.Handled = true;
        }

        private void OnHideAllEntityDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().HideAllDetails();
            e.Handled = true;
        }
        
        private void OnShowSystemStatusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is object[])
            {
                object[] parameters = (object[])e.Parameter;
                object windowParam = parameters[0];

            }

            e.CanExecute = IoC.Get<IShell>().CanShowSystemStatus();
            e.Handled = true;
        }

        private void OnShowSystemStatusExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().ShowSystemStatus();
            e.Handled = true;
        }

        private void OnShowEntityDetailsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The "as" cast hands null to CanShowDetails for a parameter that is not an IEntity.
            // The shell's answer decides whether that is allowed.
            e.CanExecute = IoC.Get<IShell>().CanShowDetails(e.Parameter as IEntity);
            e.Handled = true;
        }

        private void OnShowEntityDetailsFromWidgetCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanShowDetailsFromWidget(e.Parameter as IEntity);
            e.Handled = true;
        }

        private void OnShowEntityDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Hard cast: relies on CanExecute having accepted an IEntity parameter.
            IoC.Get<IShell>().ShowDetails((IEntity)e.Parameter);
            e.Handled = true;
        }

        private void OnHideEntityDetailsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Hiding needs only an IEntity parameter; the shell is not consulted.
            e.CanExecute = e.Parameter is IEntity;
            e.Handled = true;
        }

        private void OnHideEntityDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().HideDetails((IEntity)e.Parameter);
            e.Handled = true;
        }

        private void OnRemoveEntityCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only for a non-empty IEnumerable<IEntity>. Count() walks the whole sequence
            // on every CanExecute query.
            e.CanExecute = e.Parameter as IEnumerable<IEntity> != null && ((IEnumerable<IEntity>)e.Parameter).Count() > 0;
            e.Handled = true;
        }

        // Entity Level Command Delegates
        private void OnRemoveEntityExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().RemoveEntities((IEnumerable<IEntity>)e.Parameter);
            e.Handled = true;
        }

        private void OnDiscoveryRemoteEntitiesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().DiscoveryRemoteEntities();
            e.Handled = true;
        }

        private void OnAddAndLinkDeviceCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Needs both the shell's approval for this remote wrapper and the system being in
            // Design mode.
            e.CanExecute = IoC.Get<IShell>().CanAddAndLink(e.Parameter as RemoteEntityWrapper) &&
                IoC.Get<IProvideSystemMode>().SystemMode == SystemMode.Design;
            e.Handled = true;
        }

        private void OnAddAndLinkDeviceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().AddAndLink((RemoteEntityWrapper)e.Parameter);
            e.Handled = true;
        }

        private void OnAddAndLinkAllDevicesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().AddAndLinkAll();
            e.Handled = true;
        }

        private void OnLinkDeviceCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Expects an object[] holding a RemoteableEntity and a RemoteEntityWrapper. With fewer
            // than two elements, CanExecute keeps its default of false.
            object[] pars = e.Parameter as object[];

            if (pars!=null && pars.Length>1)
            {

                e.CanExecute = IoC.Get<IShell>().CanLink(pars[0] as RemoteableEntity, pars[1] as RemoteEntityWrapper);
            }
            e.Handled = true;
        }

        private void OnLinkDeviceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Hard casts: a parameter of the wrong shape throws here instead of being ignored.
            object[] pars = (object[])e.Parameter;
            IoC.Get<IShell>().Link((RemoteableEntity)pars[0], (RemoteEntityWrapper)pars[1]);
            e.Handled = true;
        }



        private void OnAddDeviceCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled for any IEntityModel parameter, without asking the shell.
            e.CanExecute = e.Parameter as IEntityModel != null;
            e.Handled = true;
        }

        // Entity Level Command Delegates
        private void OnAddDeviceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().AddEntity((IEntityModel)e.Parameter);
            e.Handled = true;
        }

        private void OnShowStatusMessageExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowStatusMessageCommandArgs args = e.Parameter as ShowStatusMessageCommandArgs;
            if (args != null)
            {
                // ShowStatusMessage is a delegate resolved from the container;
                // ShowStatusMessageCommandArgs supplies both the message type and the text.
                IoC.Get<ShowStatusMessage>()(args.MessageType, args.Message);
            }
            else
            {
                // Any other parameter is shown as Information using its ToString(); a null
                // parameter gives an empty message.
                IoC.Get<ShowStatusMessage>()(LogMessageType.Information, e.Parameter != null ? e.Parameter.ToString() : String.Empty);
            }
            e.Handled = true;
        }

        // Status Level Command Delegates

        #region Copy Commands
        private void OnCopyStatusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // A parameter that is not a StatusCommandContext leaves CanExecute false.
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null)
            {
            e.CanExecute = IoC.Get<IShell>().CanCopyStatus(context.Tag, context.Target);
            }
            e.Handled = true;
        }

        private void OnCopyStatusExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var context = (StatusCommandContext)e.Parameter;
            // Handled is set only when Target is not null.
            if (context.Target != null)
            {
            IoC.Get<IShell>().CopyStatus(context.Tag, context.Target);
            e.Handled = true;
            }
        }
        #endregion

        #region Paste Commands
        private void OnPasteStatusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            // Disabled unless the parameter is a StatusCommandContext and the shell allows pasting
            // for that tag and target.
            e.CanExecute = context != null && IoC.Get<IShell>().CanPasteStatus(context.Tag, context.Target);
        }

        private void OnPasteStatusExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null) { IoC.Get<IShell>().PasteStatus(context.Tag, context.Target); }
            e.Handled = true;
        }
        #endregion

        #region Import Commands

        private void OnImportStatusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null)
            {
            e.CanExecute = IoC.Get<IShell>().CanImportStatus(context.Tag, context.Target);
            }
            e.Handled = true;
        }

        private void OnImportStatusExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null)
            {
            IoC.Get<IShell>().ImportStatus(context.Tag, context.Target);
        }
            e.Handled = true;
        }
        #endregion

        #region Export Commands

        private void OnExportStatusCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null)
            {
            e.CanExecute = IoC.Get<IShell>().CanExportStatus(context.Tag, context.Target);
            }
            e.Handled = true;
        }

        private void OnExportStatusExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            StatusCommandContext context = e.Parameter as StatusCommandContext;
            if (context != null)
            {
            IoC.Get<IShell>().ExportStatus(context.Tag, context.Target);
        }
            e.Handled = true;
        }

        #endregion

        #region Entities/Nodes Command Delegates
        private void CanCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            // The parameter is a list of item containers; only their Content values reach the
            // shell. A null or non-enumerable parameter yields an empty sequence.
            e.CanExecute = IoC.Get<IShell>().CanCopy(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().Copy(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void CanPaste(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanPaste(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Unlike CanPaste, this passes the parameter's items as they are. It needs an
                // IEnumerable<object>: through covariance a list of reference types qualifies, but
                // a List<int> does not.
                IEnumerable<object> collection = GetCollection(e.Parameter);
                if (collection != null)
                {
                    IoC.Get<IShell>().Paste(collection.AsList());
                }
                else
                {
                    // The thrown exception and any failure inside Paste are absorbed by the empty
                    // catch, so the command still ends handled, with nothing pasted.
                    throw new Exception("Collection is null");
                }
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void CanShowDisplayMode(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanShowDisplayMode(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnShowDisplayMode(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Exceptions from ShowDisplayMode are swallowed by the catch below; the event is
                // still marked handled.
                IEnumerable<object> collection = GetContentCollection(e.Parameter);
                if (collection != null)
                {
                    IoC.Get<IShell>().ShowDisplayMode(collection.AsList());
                }
                else
                {
                    throw new Exception("Collection is null");
                }
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void CanReplaceWith(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanReplaceWith(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnReplaceWith(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                IEnumerable<object> collection = GetContentCollection(e.Parameter);
                if (collection != null)
                {
                    IoC.Get<IShell>().ShowReplaceWith(collection.AsList());
                }
                else
                {
                    throw new Exception("Collection is null");
                }
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void CanImport(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanImport(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }
        
        private void OnImport(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Any exception from Import, including one from reading the selection, is
                // swallowed.
                IoC.Get<IShell>().Import(GetContentCollection(e.Parameter).AsList());
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void CanBlink(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanBlink(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnBlink(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IShell>().Blink(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void CanLinkSelected(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            // The tuple carries the selected containers and an integer, which both go to
            // IShell.CanLink. A parameter of any other shape disables the command.
            e.CanExecute = selectionTuple != null && IoC.Get<IShell>().CanLink(GetContentCollection(selectionTuple.Item1).AsList(), selectionTuple.Item2);
            e.Handled = true;
        }

        private void CanApplyLink(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, List<bool>> selectionTuple = e.Parameter as Tuple<IList, List<bool>>;
            e.CanExecute = selectionTuple != null && IoC.Get<IShell>().CanApplyLink(GetContentCollection(selectionTuple.Item1).AsList(), selectionTuple.Item2);
            e.Handled = true;
        }

        private void OnApplyLink(object sender, ExecutedRoutedEventArgs e)
        {
            Tuple<IList, List<bool>> selectionTuple = e.Parameter as Tuple<IList, List<bool>>;
            // One handler serves both link and unlink. The command decides the dialog texts and
            // the final boolean passed to Link (true only for LinkApply).
            TextKey messageKey = e.Command == UICommands.LinkApply ? AudioCommonTextKeys.ApplyLinkMessage : AudioCommonTextKeys.ApplyUnlinkMessage;
            TextKey titleKey = e.Command == UICommands.LinkApply ? AudioCommonTextKeys.ApplyLinkTitle : AudioCommonTextKeys.ApplyUnlinkTitle;
            // Nothing happens unless at least one flag in Item2 is true.
            if (selectionTuple != null && selectionTuple.Item2.Contains(true))
            {
                AdvancedMessageBoxResult result = AdvancedMessageBoxResult.Yes;
                if (!this.m_AvoidLinkQuestion)
                {
                    result = IoC.Get<ShowAdvancedMessageBox>()(
                        LocalizationManager.GetResource<string>(messageKey),
                        LocalizationManager.GetResource<string>(titleKey),
                        AdvancedMessageBoxButton.YesNo | AdvancedMessageBoxButton.DoNotAskThis,
                        MessageBoxImage.Question);
                    // The tick is stored whichever button was chosen. Later calls then skip the
                    // dialog and proceed as Yes.
                    this.m_AvoidLinkQuestion = result.Contains(AdvancedMessageBoxResult.DoNotAskThis);
                }
                if (result.Contains(AdvancedMessageBoxResult.Yes))
                {
                    IoC.Get<IShell>().Link(GetContentCollection(selectionTuple.Item1).AsList(), selectionTuple.Item2, e.Command == UICommands.LinkApply);
                }
            }
            e.Handled = true;
        }

        private void CanBypassInputEq(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, List<bool>> selectionTuple = e.Parameter as Tuple<IList, List<bool>>;
            // Accepts either a Tuple<IList, List<bool>> (its Item1 is used) or a plain list (the
            // parameter itself is used). A null parameter disables the command.
            e.CanExecute = e.Parameter != null && IoC.Get<IShell>().CanBypassInputEq(GetContentCollection(selectionTuple?.Item1 ?? e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnBypassInputEq(object sender, ExecutedRoutedEventArgs e)
        {
            Tuple<IList, List<bool>> selectionTuple = e.Parameter as Tuple<IList, List<bool>>;
            if (selectionTuple != null && selectionTuple.Item2.Contains(true))
            {
                AdvancedMessageBoxResult result = AdvancedMessageBoxResult.Yes;
                if (!this.m_AvoidBypassQuestion)
                {
                    result = IoC.Get<ShowAdvancedMessageBox>()(
                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyBypassInputEqMessage),
                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyBypassInputEqTitle),
                        AdvancedMessageBoxButton.YesNo | AdvancedMessageBoxButton.DoNotAskThis,
                        MessageBoxImage.Question);
                    this.m_AvoidBypassQuestion = result.Contains(AdvancedMessageBoxResult.DoNotAskThis);
                }
                if (result.Contains(AdvancedMessageBoxResult.Yes))
                {
                    // Only the first flag of Item2 is passed on as the bypass value.
                    IoC.Get<IShell>().BypassInputEq(GetContentCollection(selectionTuple.Item1).AsList(), selectionTuple.Item2.First());
                }
            }
            e.Handled = true;
        }

        private void CanMgmtPreset(object sender, CanExecuteRoutedEventArgs e)
        {
            // The predicate accepts an entity that can load or save presets and whose device
            // family has a factory or user preset memory slot holding at least one preset.
            // Example: a device whose only slot is a UserPreset slot with 0 presets fails.
            e.CanExecute = e.Parameter != null && IoC.Get<IShell>().CanManageLivePresets(GetContentCollection(e.Parameter).AsList(),
                    x => (x is ISupportPresetLoad || x is ISupportPresetSave) && x.Model.DeviceFamily.MemorySlots.Any(
                        ms => (ms.MemoryType == MemoryTypeEnum.FactoryPreset || ms.MemoryType == MemoryTypeEnum.UserPreset) && ms.NumberOfPresets > 0));
            e.Handled = true;
        }

        private void OnLoadPreset(object sender, ExecutedRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            if (selectionTuple != null)
            {
                // The list is built on the UI thread, because reading ContentControl.Content from
                // a DependencyObject on another thread throws.
                IList<object> listContent = GetContentCollection(selectionTuple.Item1).AsList();
                // The load runs on the thread pool and is not awaited: the handler returns at
                // once, and exceptions stay inside the task.
                Task.Run(() =>
                {
                    IoC.Get<IShell>().LoadPreset(listContent, selectionTuple.Item2);
                });
            }
            e.Handled = true;
        }

        private void CanStorePreset(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            if (selectionTuple != null)
            {
                // Any slot other than CURRENT_PRESET is enabled directly; only storing to the
                // current preset asks the shell. Example: Item2 equal to CURRENT_PRESET gives
                // CanStoreCurrentPreset's result, and any other value gives true.
                e.CanExecute = selectionTuple.Item2 != Constants.CURRENT_PRESET || IoC.Get<IShell>().CanStoreCurrentPreset(GetContentCollection(selectionTuple.Item1).AsList());
            }
            e.Handled = true;
        }

        private void OnStorePreset(object sender, ExecutedRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            if (selectionTuple != null)
            {
                IList<object> listContent = GetContentCollection(selectionTuple.Item1).AsList();
                // Same pattern as OnLoadPreset: the content is captured first, then StorePreset
                // runs unawaited on the thread pool.
                Task.Run(() =>
                {
                    IoC.Get<IShell>().StorePreset(listContent, selectionTuple.Item2);
                });
            }
            e.Handled = true;
        }

        private void CanExport(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanExport(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void CanExportSnapshot(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanExportSnapshot(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void CanReset(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanReset(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnExport(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The lazy sequence itself is passed, so the containers are read only when Export
                // enumerates it.
                IoC.Get<IShell>().Export(GetContentCollection(e.Parameter));
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void OnExportSnapshot(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                IoC.Get<IShell>().ExportSnapshot(GetContentCollection(e.Parameter));
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void OnReset(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Like OnPaste, this passes the raw items, and a parameter that is not an
                // IEnumerable<object> ends in the swallowed exception.
                IEnumerable<object> collection = GetCollection(e.Parameter);
                if (collection != null)
                {
                    IoC.Get<IShell>().Reset(collection.AsList());
                }
                else
                {
                    throw new Exception("Collection is null");
                }
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        private void OnNewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The four file-command handlers call IAudioSystemManagementService and leave
            // e.Handled unset.
            IoC.Get<IAudioSystemManagementService>().ResetAudioSystemAsync();
        }

        private void OnOpenExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IAudioSystemManagementService>().LoadAudioSystemStatus();
        }

        private void OnSaveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IAudioSystemManagementService>().SaveAudioSystemStatusOverCurrentAsync();
        }

        private void OnSaveAsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IoC.Get<IAudioSystemManagementService>().SaveAudioSystemStatusAsync();
        }

        private void CanPresetLoad(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            if (selectionTuple != null)
            {
                // Only the selection is checked; the slot number in Item2 is not used here.
                e.CanExecute = IoC.Get<IShell>().CanLoadPreset(GetContentCollection(selectionTuple.Item1).AsList());
            }
            e.Handled = true;
        }

        private void CanPresetStore(object sender, CanExecuteRoutedEventArgs e)
        {
            Tuple<IList, int> selectionTuple = e.Parameter as Tuple<IList, int>;
            if (selectionTuple != null)
            {
                e.CanExecute = IoC.Get<IShell>().CanStorePreset(GetContentCollection(selectionTuple.Item1).AsList());
            }
            e.Handled = true;
        }

        #region Local Buttons Events

        private void BtnMinimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void BtnMaximize_Click(object sender, RoutedEventArgs e)
        {
            adjustWindowSize();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ex.LogAsError();
            }
        }

        /// <summary>
        /// Toggles between Maximized and Normal. A Minimized window goes to Maximized.
        /// </summary>
        private void adjustWindowSize()
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Panes are ordered by ascending Priority on each call; OrderBy is stable, so ties keep
        /// their Panes order. Example: priorities 5, 1 and 3 with index 1 show the pane with
        /// priority 3. The Count check makes keys past the last pane do nothing.
        /// </summary>
        private void activatePane(IShell shell, int index)
        {
            if (shell.Panes.Count > index)
            {
                shell.Panes.OrderBy(x => x.Priority).ToList()[index].Show();
            }
        }

        private void Shell_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Editing controls and combo boxes keep their keys: neither the F-key shortcuts nor
            // the selected pane's handler run while they hold focus.
            if (!(e.OriginalSource is DependencyObject) || e.OriginalSource is TextBoxBase ||
            e.OriginalSource is PasswordBox || e.OriginalSource is ComboBox || e.OriginalSource is ComboBoxItem)
            { return; }

            // DataContext must be an IShell, otherwise the cast throws.
            IShell shell = (IShell)DataContext;

            switch (e.Key)
            {
                case Key.F1:
                    activatePane(shell, 0); e.Handled = true;
                    break;
                case Key.F2:
                    activatePane(shell, 1); e.Handled = true;
                    break;
                case Key.F3:
                    activatePane(shell, 2); e.Handled = true;
                    break;
                case Key.F4:
                    activatePane(shell, 3); e.Handled = true;
                    break;
            }

            // The selected pane gets every key here, including F1–F4 after they have been marked
            // handled above.
            if (shell.SelectedPane is IHandlePreviewKeyDown) { ((IHandlePreviewKeyDown)shell.SelectedPane).OnPreviewKeyDown(e); }


        }

        #endregion

        private void CanImportCustomFir(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IoC.Get<IShell>().CanImportCustomFir(GetContentCollection(e.Parameter).AsList());
            e.Handled = true;
        }

        private void OnImportCustomFir(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Exceptions from ImportCustomFir are swallowed.
                IoC.Get<IShell>().ImportCustomFir(GetContentCollection(e.Parameter).AsList());
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        /// <summary>
        /// Lazy iterator: it yields the Content of each ContentControl item and skips other items.
        /// Example: [item(Content=a), "x", item(Content=b)] yields a, b. A null or non-enumerable
        /// argument yields nothing, never null, and each enumeration re-reads the items.
        /// </summary>
        private static IEnumerable<object> GetContentCollection(object obj)
        {

            var collection = obj as IEnumerable;
            if (collection != null)
                foreach (var contentControl in collection.OfType<ContentControl>())
                    yield return contentControl.Content;
        }

        private static IEnumerable<object> GetCollection(object obj)
        {

            // Returns null for anything that is not an IEnumerable<object>.
            return obj as IEnumerable<object>;
        }
        #endregion

        #endregion

        private void Titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var win = this;
            // A double-click toggles maximized/normal. Otherwise the window is dragged, but only
            // while the button is still pressed, since DragMove throws InvalidOperationException
            // when the left button is up.
            if (e.ClickCount == 2)
            {
                win.WindowState = win.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
            else
                if (e.ButtonState == MouseButtonState.Pressed)
            { win.DragMove(); }
        }
    }
}
