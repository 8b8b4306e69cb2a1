/*
 * Hosts a designer surface of tool elements for an audio plugin shell pane, switches it between an
 * edit mode and a run mode, and saves or restores its layout as a tree of BaseStatus objects. The
 * constructor subscribes to logout, audio-system reset and desync-change events, and Dispose
 * unsubscribes from all of them. A mode change goes through CurrentMode, which blocks or unblocks
 * the web hub and sets the desync action, while LockChange pushes a lock flag to every tool's
 * designer item. GetStatus gathers each tool's status under "DesignerBoxEntitiesStatus"; SetStatus
 * rebuilds tools from such a list, relinks notes to their masters and locks them by mode;
 * PrepareStatus gives an incoming status fresh ids and shifts its positions.
 */
using DalroVio.Audio.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Entities;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Shell;
using Caliburn.Micro;
using DalroVio.Audio.Entities.Enums;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Extensions.OperatorView.Localization;
using DalroVio.Audio.Extensions.OperatorView.Views;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using DalroVio.Audio.Extensions.OperatorView.Web;
using DalroVio.Audio.Projects;
using DalroVio.Controls.Designer;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics.Logging;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Plugins;
using DalroVio.Security;
using DalroVio.Versioning;
using DalroVio.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels
{
    /// <summary>
    /// Exported through MEF and built by the importing constructor. ItemsSource returns the same
    /// DesignerBoxEntities collection, so list consumers and the designer see the same elements.
    /// </summary>
    [Export]
    public class OperatorView : ShellPane, IListProvider, IHaveToolbar
    {
        /// <summary>
        /// Written under "Version" by GetStatus; SetStatus does not read it back.
        /// </summary>
        private const string STATUS_VERSION = "1";

        private readonly IShell m_shell;
        private OperatorViewMode m_currentMode;
        /// <summary>
        /// Only checkCurrentMode sets this from CurrentMode, so ToggleEditMode and ToggleRunMode
        /// leave it unchanged.
        /// </summary>
        private bool m_isEditMode;
        private IHaveNoteSlave m_noteSlaveTool;
        private bool m_propertyWindowsVisible;
        private double m_zoom;

        [ImportingConstructor]
        public OperatorView(IAudioPluginHost host, IShell shell)
            : base(new Guid("F0EFD2C1-4B89-45CE-9E39-B42A32A0485D"), true)
        {
            // Only host is checked; a null shell just fails the ILoginNotifier tests below and no
            // logout handler is attached.
            if (host == null) throw new ArgumentNullException("host");

            SelectedDesignerBoxEntities = new BindableCollection<object>();
            Toolbar = new DalroVio.Audio.Extensions.OperatorView.ViewModels.Toolbar.OperatorViewToolbar(this);
            Priority = 10;
            Zoom = 1.0;
            // Assigned to the field rather than the property, so construction neither blocks the
            // web hub nor changes the desync action.
            m_currentMode = OperatorViewMode.EditMode;
            Host = host;
            m_shell = shell;
            DesignerBoxEntities = new BindableCollection<object>();
            // Removing an element from this collection unregisters its tool through this handler.
            DesignerBoxEntities.CollectionChanged += DesignerBoxEntities_CollectionChanged;
            PropertyWindowsVisible = true;
            ToolItems = new BindableCollection<Views.ToolItem>();
            // Toolbox items are filled on a later UI cycle, so ToolItems is empty right after
            // construction.
            TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, () =>
            {
                ToolBoxItemsGenerator.AddToolBoxItems(ToolItems);
            });

            if (m_shell is ILoginNotifier)
            {
                ((ILoginNotifier) m_shell).LogoutSucceded += OperatorViewPlugin_LogoutSucceded;
            }
            
            SelectedTools = new System.Collections.ObjectModel.ObservableCollection<GenericTool>();

            // This subscription and the desync subscription below are removed in Dispose.
            host.AudioSystem.Resetted += AudioSystem_Resetted;
            IoC.Get<IDesynchHandler>().DesynchActionChanging += OperatorView_DesynchActionChanging;
            TaskFactoryExtension.StartOnNextUiCycle(Task.Factory, () =>
            {
                // Only resolves DefaultImagesHandler from IoC on a later UI cycle; the instance is
                // discarded.
                IoC.Get<DefaultImagesHandler>();
            });
        }

        public object Toolbar { get; private set; }

        public IList<object> ItemsSource
        {
            get { return DesignerBoxEntities; }
        }

        public bool ModeSelectionVisible
        {
            // Re-checks the edit permission on every read; checkCurrentMode raises a change
            // notification after login so bindings read it again.
            get { return AccessManager.Instance.Check("ARMONIA.OPERATORVIEW.EDIT", 2, "");}
        }

        public IShell Shell
        {
            // Resolved from IoC on every read rather than from the m_shell field.
            get { return IoC.Get<IShell>(); }
        }

        private void OperatorView_DesynchActionChanging(object sender, CancellableEventArgsWrapper<DesynchHandlingMode> e)
        {
            // A desync change is cancelled only when the pane is not in edit mode, the project is
            // not in simulation, and the requested value is not SynchronizeAll. Example: run mode
            // in a live project asking for Ignore is logged and cancelled.
            if (m_currentMode == OperatorViewMode.EditMode || IoC.Get<IProvideProjectMode>().ProjectMode == ProjectMode.Simulation || e.Value == DesynchHandlingMode.SynchronizeAll)
                return;
            LogManager.WriteInformation("Can't change desync action while operator view is locked");
            e.Cancel = true;
        }

        private void AudioSystem_Resetted(object sender, AudioSystemResettedEventArgs e)
        {
            // Removes items one at a time from the end rather than calling Clear, because Clear
            // raises a Reset event that the collection handler ignores, and each tool would then
            // stay registered.
            while (DesignerBoxEntities.Count > 0)
                DesignerBoxEntities.RemoveAt(DesignerBoxEntities.Count - 1);
        }

        public BindableCollection<object> DesignerBoxEntities { get; private set; }
        public BindableCollection<object> SelectedDesignerBoxEntities { get; private set; }
        protected IAudioPluginHost Host { get; private set; }

        public OperatorViewMode CurrentMode
        {
            get { return m_currentMode; }
            set
            {
                // EditMode and RunMode are cached single instances, so comparing against them
                // tells the two modes apart.
                if (m_currentMode != value)
                {
                    // The field is set before the desync action is assigned, so
                    // OperatorView_DesynchActionChanging already sees the new mode and does not
                    // cancel the change made here.
                    m_currentMode = value;
                    if (m_currentMode == OperatorViewMode.RunMode)
                    {
                        // Once set, HasBeenPlayed is not reset anywhere in this class.
                        HasBeenPlayed = true;
                        OwWebHubWrapper.UnBlockApp();
                    }
                    else
                    {
                        OwWebHubWrapper.BlockApp();
                    }
                    if (m_currentMode == OperatorViewMode.EditMode)
                    {
                        // Edit mode always ignores desync; run mode synchronises everything unless
                        // the project is in simulation, where the action is left as it is.
                        IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.Ignore;
                    }
                    else
                    {
                        if (IoC.Get<IProvideProjectMode>().ProjectMode != ProjectMode.Simulation)
                            IoC.Get<IDesynchHandler>().DesynchAction = DesynchHandlingMode.SynchronizeAll;
                    }
                    NotifyOfPropertyChange(() => CurrentMode);
                }
            }
        }

        private void OperatorViewPlugin_LogoutSucceded(object sender, EventArgs e)
        {
            // Logout locks every designer item but leaves CurrentMode unchanged.
            LockChange(true);
        }

        private void DesignerBoxEntities_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions are handled; Reset, Replace and Add do not unregister anything.
            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Remove) return;
            foreach (var item in e.OldItems)
            {
                if (!typeof(FrameworkElement).IsAssignableFrom(item.GetType())) continue;
                // Elements without a DataContext, or whose DataContext is not a GenericTool, are
                // skipped.
                if (((FrameworkElement) item).DataContext == null ||
                    !typeof(GenericTool).IsAssignableFrom(((FrameworkElement) item).DataContext.GetType())) continue;
                var gti = (GenericTool) ((FrameworkElement) item).DataContext;
                gti.Unregister();
            }
        }

        public bool PropertyWindowsVisible
        {
            get { return m_propertyWindowsVisible; }
            set
            {
                if (value == m_propertyWindowsVisible) return;
                m_propertyWindowsVisible = value;
                NotifyOfPropertyChange(() => PropertyWindowsVisible);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<GenericTool> SelectedTools { get; private set; }

        public IHaveNoteSlave NoteSlaveTool
        {
            get { return m_noteSlaveTool; }
            set
            {
                if (value == m_noteSlaveTool) return;
                m_noteSlaveTool = value;
                NotifyOfPropertyChange(() => NoteSlaveTool);
            }
        }

        public void OnSelectedItem(object sender, SelectionChangedEventArgs e)
        {
            // The selection is cleared before the source is checked, so an event not raised by a
            // DesignerBox leaves no tools selected and no note tool set.
            SelectedTools.Clear();
            NoteSlaveTool = null;
            var designerBox = e.OriginalSource as DesignerBox;
            if (designerBox == null) return;

            foreach (var selectedItem in designerBox.SelectedItems)
            {
                var genericTool = CheckObjectForGenericTool(selectedItem);
                if (genericTool != null)
                {
                    // Tools that have a master tool are left out, so selecting a note together
                    // with its master yields only the master.
                    if (!(genericTool is ICanHaveMaster && ((ICanHaveMaster)genericTool).MasterGenericTool != null))
                        SelectedTools.Add(genericTool);
                }
            }

            NotifyOfPropertyChange(() => SelectedTools);

            // NoteSlaveTool is set only when exactly one tool is selected and it implements
            // IHaveNoteSlave; otherwise it stays null from the reset above.
            if (SelectedTools.Count != 1) return;
            if (SelectedTools.Single() as IHaveNoteSlave == null) return;
            NoteSlaveTool = SelectedTools.Single() as IHaveNoteSlave;
        }

        public bool IsEditMode
        {
            get
            {
                return m_isEditMode;
            }
            set
            {
                if (m_isEditMode == value) return;
                m_isEditMode = value;
                NotifyOfPropertyChange(()=>IsEditMode);
            }
        }

        public double Zoom
        {
            get { return m_zoom; }
            set
            {
                if (m_zoom == value) return;
                m_zoom = value;
                NotifyOfPropertyChange(() => Zoom);
            }
        }

        public bool HasBeenPlayed { get; private set; }

        public BindableCollection<Views.ToolItem> ToolItems { get; private set; }

        public bool ReceivedCallFromWebService { get; set; }

        /// <summary>
        /// Runs after login. A user without edit permission who is in edit mode is forced into run
        /// mode, then IsEditMode, ModeSelectionVisible and the view's grid are brought in line with
        /// the current mode.
        /// </summary>
        private void checkCurrentMode()
        {
            try
            {
                var oldMode = CurrentMode;
                if(!AccessManager.Instance.Check("ARMONIA.OPERATORVIEW.EDIT", 2, "") && CurrentMode==OperatorViewMode.EditMode)
                {
                    CurrentMode = OperatorViewMode.RunMode;
                }
                NotifyOfPropertyChange(() => ModeSelectionVisible);
                IsEditMode = CurrentMode == OperatorViewMode.EditMode;

                var view = GetView() as UIElement;
                if (view != null)
                {
                    var opView = view.FindChild<DalroVio.Audio.Extensions.OperatorView.Views.OperatorView>();
                    if (opView != null)
                    {
                        // Grid choice: staying in edit mode passes false; entering edit mode
                        // passes false if the toggle button is checked and true if not; run mode
                        // passes true. Example: a forced switch from edit to run lands in the run
                        // branch and passes true.
                        if (CurrentMode == OperatorViewMode.EditMode)
                        {
                            if (oldMode == OperatorViewMode.EditMode)
                            {
                                opView.UpdateGrid(false);
                            }
                            else if (opView.ModeToggleButton.IsChecked.Value)
                            {
                                opView.UpdateGrid(false);
                            }
                            else
                            {
                                opView.UpdateGrid(true);
                            }
                        }
                        else if (CurrentMode == OperatorViewMode.RunMode)
                        {
                            opView.UpdateGrid(true);
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns null for non-FrameworkElement objects and for elements whose DataContext is not
        /// a GenericTool.
        /// </summary>
        private GenericTool CheckObjectForGenericTool(object obj)
        {
            var fwel = obj as FrameworkElement;
            if (fwel == null) return null;
            return fwel.DataContext as GenericTool;

        }

        /// <summary>
        /// Runs on the UI thread and sets IsLocked on each tool's designer item. When unlocking, a
        /// tool whose own IsLocked is true keeps its item locked; for example, ToggleEditMode
        /// unlocks everything except such tools.
        /// </summary>
        private void LockChange(bool mustLock)
        {
            Execute.OnUIThread(() =>
            {
                foreach (FrameworkElement item in DesignerBoxEntities)
                {
                    var genericTool = item.DataContext as GenericTool;
                    if (genericTool == null) continue;
                    var designerBoxItem = genericTool.DesignerBoxItem;
                    if (designerBoxItem == null) continue;
                    designerBoxItem.IsLocked = mustLock;
                    if (!mustLock && genericTool.IsLocked)
                        designerBoxItem.IsLocked = true;
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            
            if(DesignerBoxEntities != null)
            {
                DesignerBoxEntities.CollectionChanged -= DesignerBoxEntities_CollectionChanged;
            }
            if (m_shell is ILoginNotifier)
            {
                ((ILoginNotifier)m_shell).LogoutSucceded -= OperatorViewPlugin_LogoutSucceded;
            }

            Host.AudioSystem.Resetted -= AudioSystem_Resetted;
            IoC.Get<IDesynchHandler>().DesynchActionChanging -= OperatorView_DesynchActionChanging;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Has a private constructor, so EditMode and RunMode, each built lazily on first access,
        /// are its only instances. Edit mode allows changing properties, moving and adding tools;
        /// run mode allows none of these, and SetStatus locks items when CanMoveTools is false.
        /// </summary>
        public class OperatorViewMode : LocalizableChild
        {
            public bool CanChangeToolsProperties { get; private set; }
            public bool CanMoveTools { get; private set; }
            public bool CanAddTools { get; private set; }

            public string Caption { get; set; }

            private static OperatorViewMode m_editMode;

            public static OperatorViewMode EditMode
            {
                get
                {
                    if (m_editMode == null)
                    {
                        m_editMode = new OperatorViewMode();
                        m_editMode.CanChangeToolsProperties = true;
                        m_editMode.CanMoveTools = true;
                        m_editMode.CanAddTools = true;
                        m_editMode.SetLocalized(x => x.Caption, TextKeysOperatorView.ToggleModeEdit);
                    }
                    return m_editMode;
                }
            }

            private static OperatorViewMode m_runMode;

            public static OperatorViewMode RunMode
            {
                get
                {
                    if (m_runMode == null)
                    {
                        m_runMode = new OperatorViewMode();
                        m_runMode.CanChangeToolsProperties = false;
                        m_runMode.CanMoveTools = false;
                        m_runMode.CanAddTools = false;
                        m_runMode.SetLocalized(x => x.Caption, TextKeysOperatorView.ToggleModeRun);
                    }

                    return m_runMode;
                }
            }

            private OperatorViewMode()
            {
            }
        }

        public void CopyInClipboard(object obj)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Zoom is read on the calling thread; the plugin id and the tool statuses are gathered
        /// inside Execute.OnUIThread.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Load)
        {
            BaseStatus ret = new BaseStatus();
            ret.Registry["Zoom"] = this.Zoom;
            Execute.OnUIThread(() =>
            {
                // The status id is the Guid from the PluginInformation attribute on
                // OperatorViewPlugin, not the pane's own Guid.
                ret.Id = typeof(OperatorViewPlugin).GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid).ToString();
                List<BaseStatus> status = new List<BaseStatus>();

                // Only FrameworkElements whose DataContext is a GenericTool contribute, in
                // collection order, which is the order SetStatus recreates them.
                foreach (FrameworkElement fe in DesignerBoxEntities.OfType<FrameworkElement>().Where(x => x.DataContext is GenericTool))
                {

                    var genericToolItem = fe.DataContext as GenericTool;
                    if (genericToolItem != null)
                    {
                        var toolStatus = genericToolItem.GetStatus(operation);
                        status.Add(toolStatus);
                    }
                }
                ret.Registry["DesignerBoxEntitiesStatus"] = status;
                ret.Registry["Version"] = STATUS_VERSION;
            });
            return ret;
        }

        public void OnUserLoggedIn()
        {
            checkCurrentMode();
        }

        public void RemoveSelectedItems()
        {
            // Copies the selection first, so removing entities does not change the collection
            // being enumerated. Nothing happens when the selection is empty or the pane is not in
            // edit mode.
            var toBeRemovedList = this.SelectedDesignerBoxEntities.ToList();
            if (toBeRemovedList.Count == 0 || this.CurrentMode != OperatorViewMode.EditMode) return;
            var message = LocalizationManager.GetResource<string>(TextKeysOperatorView.DeleteConfirmMessage);
            var title = LocalizationManager.GetResource<string>(TextKeysOperatorView.DeleteConfirmTitle);
            var result = IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title,
                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.Yes, context: null);
            // The dialog defaults to Yes; any other answer leaves the entities in place.
            if (result != MessageBoxResult.Yes) return;
            foreach (var designerBoxEntity in toBeRemovedList)
            {
                // Each removal raises a Remove event, which unregisters the tool.
                DesignerBoxEntities.Remove(designerBoxEntity);
            }
            return;
        }

        public void SetStatus(BaseStatus status)
        {
            double zoomValue;
            // Zoom comes from the status, then from the matching property of the last loaded
            // layout, and falls back to 1.0 when neither has it.
            if (!status.Registry.TryGetValue("Zoom", out zoomValue) && !LayoutManager.TryGetPropertyValueFromLastLoadedLayout("86EBD298-BC57-4B10-932B-1A8E8C4D269E", "Zoom", out zoomValue))
            {
                zoomValue = 1.0;
            }

            this.Zoom = zoomValue;

            // Without an entity list only the zoom is applied; nothing is added and the lock state
            // is not updated.
            if (!status.Registry.ContainsKey("DesignerBoxEntitiesStatus"))
            {
                return;
            }
            // New tools are appended to the current DesignerBoxEntities; existing entities are not
            // cleared first.
            List<BaseStatus> designerStatusList = (List<BaseStatus>)status.Registry["DesignerBoxEntitiesStatus"];
            List<GenericTool> toolsList = new List<GenericTool>();

            foreach (var toolStatus in designerStatusList)
            {
                object objType = null;
                // Entries without a "Type" value, or whose type name Type.GetType cannot resolve,
                // are skipped without notice.
                if (!toolStatus.Registry.TryGetValue("Type", out objType) || objType==null)
                    continue;
                
                Type type = Type.GetType(objType.ToString());
                if (type == null) continue;
                var (element, tool) = CustomToolsFactory.CreateNew(type);
                
                if (element != null && tool != null)
                {
                    // The element is added before tool.SetStatus runs, so the tool is applied
                    // while its element is already on the surface.
                    DesignerBoxEntities.Add(element);
                    toolsList.Add(tool);
                    tool.SetStatus(toolStatus, StatusOperation.Load);
                }
            }
            // Links each loaded master to the NoteTool whose Id equals its SlaveGuid, in both
            // directions, and copies the master's hidden flag to the note. SingleOrDefault throws
            // if two loaded notes share that id.
            foreach (IHaveNoteSlave haveSlave in toolsList.OfType<IHaveNoteSlave>().ToList())
            {
                var slave = toolsList.OfType<NoteTool>().SingleOrDefault(s => s.Id == haveSlave.SlaveGuid);
                if (slave != null)
                {
                    haveSlave.SetNoteTool(slave);
                    slave.SetMasterTool((GenericTool)haveSlave);
                    if (haveSlave.NoteTool != null)
                    {
                        haveSlave.NoteTool.IsHidden = haveSlave.IsHidden;
                    }
                }
            }
            // Notes left without a master but still hidden are made visible; for example, a hidden
            // note whose master was not in the loaded list becomes visible.
            var toShow = toolsList.OfType<NoteTool>().Where(x => !x.HaveIMaster && x.IsHidden).ToList();
            foreach (var noteTool in toShow)
            {
                noteTool.IsHidden = false;
            }
            // Outside public builds the user is told when any note had to be unhidden.
            if (VersionHandler.Type != VersionType.Public && toShow.Count>0)
            {
                MessageBox.Show(
                    "The loaded paw has some wrongly hidden notes.\nWorkaround to avoid part of the problem applied.\nIf the paw was made with armonia+ 2.9.0.51 or greater report this to R&D because it should be fixed.\nSee Bug #10836 for details.");
            }
            // Locks the items in run mode and unlocks them in edit mode, keeping locked the tools
            // that lock themselves.
            LockChange(!CurrentMode.CanMoveTools);
        }

        /// <summary>
        /// Sets the mode first, so the web hub and desync action change before the items are
        /// unlocked.
        /// </summary>
        public void ToggleEditMode()
        {
            CurrentMode = OperatorViewMode.EditMode;
            LockChange(false);
        }

        public void ToggleRunMode()
        {
            CurrentMode = OperatorViewMode.RunMode;
            LockChange(true);
        }

        /// <summary>
        /// Moves incoming tools to the right of the existing ones and gives every tool a new id.
        /// The offset is the rightmost edge of the current tools plus 10. Example: tools at X=100
        /// width 50 and X=300 width 40 give 340, then 350, so an incoming Left of 20 becomes 370.
        /// With no tools the offset stays 0 and positions are unchanged.
        /// </summary>
        public void PrepareStatus(IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem)
        {
            var maxX = DesignerBoxEntities.OfType<FrameworkElement>().Select(e => e.DataContext).OfType<GenericTool>()
                .Select(t => t).Aggregate(0.0, (max, tool) =>
                {
                    var rect = tool.GetRect();
                    return Math.Max(max, rect.X + rect.Width);
                });
            if (maxX > 0)
            {
                maxX += 10; //add 10 px spacing
            }
            if (status.Registry.TryGetValue("DesignerBoxEntitiesStatus", out IList<BaseStatus> designerStatusList))
            {
                // The map starts from the caller's id pairs; map.Add throws if an incoming id is
                // already there or appears twice in the list.
                var map = new Dictionary<string, string>(newGuidsMap);

                foreach (BaseStatus baseStatus in designerStatusList)
                {
                    map.Add(baseStatus.Id, Guid.NewGuid().ToString());
                }

                foreach (BaseStatus baseStatus in designerStatusList)
                {
                    // Every id is mapped before the second loop, so references between incoming
                    // tools can be rewritten whatever their order.
                    baseStatus.Id = map[baseStatus.Id];
                    if (baseStatus.Registry.ContainsKey("Left"))
                    {
                        // Left must be stored as a boxed double for this cast to succeed.
                        baseStatus.Registry["Left"] = (double)baseStatus.Registry["Left"] + maxX;
                    }
                    replaceAllGuidsInStatus(baseStatus, map);
                }
            }

        }
        /// <summary>
        /// Rewrites, in place, every value whose string form is a key in newGuids, and descends
        /// into nested BaseStatus values. Guid values receive a parsed Guid and strings the new
        /// string; any other type is logged as a warning and left unchanged. Null and whitespace
        /// values are skipped.
        /// </summary>
        private static void replaceAllGuidsInStatus(BaseStatus baseStatus, Dictionary<string, string> newGuids)
        {
            foreach (var (key, value) in baseStatus.Registry)
            {
                if (value is BaseStatus innerBaseStatus)
                {
                    replaceAllGuidsInStatus(innerBaseStatus, newGuids);
                    continue;
                }

                var valueAsString = value?.ToString();
                if (string.IsNullOrWhiteSpace(valueAsString)) continue;
                if(!newGuids.TryGetValue(valueAsString, out var newS) || newS == null) continue;
                switch (value)
                {
                    case Guid _:
                        baseStatus.Registry[key] = Guid.Parse(newS);
                        break;
                    case string _:
                        baseStatus.Registry[key] = newS;
                        break;
                    default:
                        LogManager.WriteWarning($"Id {valueAsString} could be not replaced in property {key}");
                        break;
                }
            }
        }
    }
}
