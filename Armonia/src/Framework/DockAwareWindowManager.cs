/*
 * Shows view models inside a SandDock dock site as docked, floating or tabbed panes, and also as
 * modal windows, message boxes, file and folder dialogs, and popups, using Caliburn.Micro view
 * location and binding. Panes go through CreateDockable, which finds or builds a DockableWindow
 * and binds it. On first creation it attaches a nested conductor that keeps the view model's
 * activation, docking mode, pinned state and close guard in step with the window. Modal boxes are
 * built by CreateWindow, which adds culture, flow-direction and icon bindings, then get an owner
 * from GetDialogParent before ShowDialog blocks. Methods that return a result read it from the
 * view model only after that blocking call has come back. The dock site is looked up lazily from
 * the parent window and cached in a field for every later call.
 */
namespace Armonia.Framework
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using Divelements.SandDock;
    using Caliburn.Micro;
    using DalroVio.AutoUpdate;
    using DalroVio.Extensions;
    using DalroVio.MVVM;
    using DalroVio.MVVM.Enums;
    using DalroVio.MVVM.Extensions;
    using DalroVio.MVVM.Interfaces;
    using DalroVio.MVVM.SelectPathDialog;
    using DalroVio.MVVM.Windows;
    using DalroVio.MVVM.Windows.Interfaces;
    using DalroVio.MVVM.Windows.MessageBoxes;
    using Armonia.UI;
    using Armonia.UI.AcceptLicenseBox;
    using Armonia.UI.AutoUpdateBox;
    using Armonia.UI.LicenseBox;
    using DalroVio.Windows.AttachedBehaviours;
    using DalroVio.Windows.Dialogs;
    using DalroVio.Windows.Extensions;
    using DalroVio.Windows.Input;
    using DockingRules = Divelements.SandDock.DockingRules;
    using DockSide = DalroVio.MVVM.Enums.DockSide;
    using Localization = DalroVio.Windows.AttachedBehaviours.Localization;
    using View = Caliburn.Micro.View;

    #endregion Using Directives

    #region DockAwareWindowManager Class

    /// <summary>
    /// Registered with MEF under each interface this class serves, so an import of any of these
    /// four contracts resolves to this class.
    /// </summary>
    [Export(typeof(IWindowManager))]
    [Export(typeof(IWindowManagerEx))]
    [Export(typeof(IDockAwareWindowManager))]
    [Export(typeof(IArmoniaWindowManager))]
    public class DockAwareWindowManager : WindowManagerEx, IWindowManagerEx, IDockAwareWindowManager, IArmoniaWindowManager
    {
        #region Construct & Destroy

        /// <summary>
        /// MEF builds the manager through this parameterless constructor. It passes null for both
        /// the main window and the dock site, so GetParentWindow falls back to Application.Current
        /// and GetDockSite searches the visual tree on first use.
        /// </summary>
        [ImportingConstructor]
        public DockAwareWindowManager()
            : this(null, null)
        {
        }

        /// <summary>
        /// Stores the optional main window and dock site. A non-null dock site here lets
        /// GetDockSite return at once without searching the visual tree.
        /// </summary>
        private DockAwareWindowManager(Window mainWindow, DockSite dockSite)
        {
            m_MainWindow = mainWindow;
            m_DockSite = dockSite;
        }

        #endregion Construct & Destroy

        #region IDockAwareWindowManager Implementation

        /// <summary>
        /// Opens the view model as a pane docked in the dock site. Only a newly created window is
        /// docked on dockSideHint. A window that already existed, either the located view itself or
        /// one found by Guid, is reopened where it last was, so the hint has no effect on it.
        /// OnScreenActivate is used when selectWhenShown is true; otherwise OnScreen shows the pane
        /// without moving the focus to it.
        /// </summary>
        public void ShowDockedWindow(object viewModel, object context = null, bool selectWhenShown = true,
            DockSide dockSideHint = DockSide.Left)
        {
            bool createdNew;
            var window = CreateDockable(viewModel, context, false, out createdNew);
            if(createdNew)
            {
                window.Dock(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen,
                    dockSideHint);
            }
            else
            {
                window.Open(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen);
            }
        }

        /// <summary>
        /// Opens the view model as a floating window, or reopens an existing one in its last state,
        /// with the same activation choice as the docked variant.
        /// </summary>
        public void ShowFloatingWindow(object viewModel, object context = null, bool selectWhenShown = true)
        {
            bool createdNew;
            var window = CreateDockable(viewModel, context, false, out createdNew);
            if(createdNew)
            {
                window.Float(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen);
            }
            else
            {
                window.Open(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen);
            }

            // This check runs for both new and reused windows. When IsOutOfScreen finds the
            // remembered floating position outside the virtual screen, the window is moved back to
            // (0,0) so the user can reach it.
            if(IsOutOfScreen(window))
            {
                window.FloatingLocation = new Point();
            }
        }

        /// <summary>
        /// Passes isDocument true, so a newly created window becomes a DocumentWindow and is opened
        /// as a tab among the documents. An existing window is simply reopened.
        /// </summary>
        public void ShowTabbedWindow(object viewModel, object context = null, bool selectWhenShown = true)
        {
            bool createdNew;
            var window = CreateDockable(viewModel, context, true, out createdNew);
            if(createdNew)
            {
                window.Document(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen);
            }
            else
            {
                window.Open(selectWhenShown ? WindowOpenMethod.OnScreenActivate : WindowOpenMethod.OnScreen);
            }
        }

        /// <summary>
        /// The requested Mode is coerced against the allowed Rules before dispatching, so a mode
        /// the rules forbid is replaced by whatever Coerce returns. Document and Floating pick the
        /// tabbed and floating paths. Docked, and any other value, docks on the dockable's own
        /// DockSideHint.
        /// </summary>
        public void ShowDockable(IDockable dockable, object context = null, bool selectWhenShown = true)
        {
            var mode = dockable.Mode.Coerce(dockable.Rules);
            switch(mode)
            {
                case DockingMode.Document:
                    ShowTabbedWindow(dockable, context, selectWhenShown);
                    break;
                case DockingMode.Floating:
                    ShowFloatingWindow(dockable, context, selectWhenShown);
                    break;
                case DockingMode.Docked:
                default:
                    ShowDockedWindow(dockable, context, selectWhenShown, dockable.DockSideHint);
                    break;
            }
        }

        /// <summary>
        /// Shows a sequence of windows.
        /// </summary>
        /// <param name="viewModels">The view models.</param>
        /// <param name="areDialogs">if set to <c>true</c> [are dialogs].</param>
        public void ShowWindowSequence(object[] viewModels, bool areDialogs = false, object context = null)
        {
            // Enumerable.First throws on an empty array, so at least one view model is required.
            // Only the first one is shown by this call.
            var viewModel = viewModels.First();
            // Created as a non-dialog window and shown modelessly, so this method returns at once
            // and the rest of the sequence is driven from window events.
            var window = CreateWindow(viewModel, false, context);

            // With more than one view model the rest are chained. When this window loads, it
            // subscribes to its own Closing event, and closing it calls this method again with
            // what viewModels.ToSubArray(1) returns, carrying the same areDialogs and context.
            if(viewModels.Length > 1)
            {
                // Declared null first so the lambda can refer to itself and unsubscribe, which
                // makes it run only once per window.
                RoutedEventHandler loaded = null;
                loaded = (sender, args) =>
                {
                    var owner = (Window)sender;
                    owner.Loaded -= loaded;

                    // If the window is the main window, then remove it as the main window.
                    if(Application.Current.MainWindow == owner)
                    {
                        // Clearing MainWindow lets the window shown next in the chain claim it
                        // through the null check that follows Show.
                        Application.Current.MainWindow = null;
                    }

                    // Subscribe to Closing event, to display the rest view models
                    // once the first one is closed.
                    CancelEventHandler closing = null;
                    closing = (s, e) =>
                    {
                        var w = (Window)s;
                        // Unsubscribed before the recursive call so this window starts the next
                        // step of the sequence only once.
                        w.Closing -= closing;
                        ShowWindowSequence(viewModels.ToSubArray(1), areDialogs, context);
                    };
                    ((Window)sender).Closing += closing;
                };
                window.Loaded += loaded;
            }

            // The Loaded hook is attached before Show, so it is already in place when the window
            // loads.
            window.Show();

            // A window becomes MainWindow only when none is set. In a chain, each window may take
            // MainWindow here and then drop it again in its Loaded handler. The last window has no
            // Loaded handler, so it keeps MainWindow.
            if(Application.Current.MainWindow == null)
            {
                Application.Current.MainWindow = window;
            }
        }


        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="viewModel">The message box view model.</param>
        /// <param name="callback">The callback.</param>
        public void ShowMessageBox(object rootViewModel, IMessageBox viewModel, Action<IMessageBox> callback = null, object context = null)
        {
            // The modal display is wrapped in a CursorHandler for Cursors.Arrow. It is disposed
            // only after ShowDialog returns, that is, after the box has closed.
            using(new CursorHandler(Cursors.Arrow))
            {
                // isDialog true asks the base manager for a dialog-style window. The culture,
                // flow-direction and icon bindings from the CreateWindow override are added here
                // too.
                var window = CreateWindow(viewModel, true, context);

                if(callback != null)
                {
                    // The callback runs from Closed, so it sees the view model after the user's
                    // choice. The handler removes itself before calling it, so it fires once.
                    EventHandler closed = null;
                    closed = (s, e) =>
                    {
                        var wnd = (Window)s;
                        wnd.Closed -= closed;
                        callback(viewModel);
                    };

                    window.Closed += closed;
                }

                // Owner is set for modal windows, to ensure the shown window is full in focus.
                window.Owner = GetDialogParent(rootViewModel, context);
                // ShowDialog blocks until the box closes. Closed is raised before it returns, so
                // any callback has already run when this method exits.
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="message">The message text.</param>
        /// <param name="title">The title of the message box window, or null to use a default value.</param>
        /// <param name="buttons">The buttons of the message box.</param>
        /// <param name="image">The image of the message box.</param>
        /// <param name="defaultResult">The default result of the message box.</param>
        /// <param name="callback">An optional callback called when the message box is closed.</param>
        public void ShowMessageBox(object rootViewModel, string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK, Action<IMessageBox> callback = null, object context = null)
        {
            // A CreateMessageBox factory delegate is resolved from IoC on each call and invoked
            // with the arguments, which yields a fresh view model for every box.
            var viewModel = IoC.Get<CreateMessageBox>()(message, title, buttons, image, defaultResult);
            ShowMessageBox(rootViewModel, viewModel, callback, context);
        }

        /// <summary>
        /// Shows the message box.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="message">The message text.</param>
        /// <param name="title">The title of the message box window, or null to use a default value.</param>
        /// <param name="buttons">The buttons of the message box.</param>
        /// <param name="image">The image of the message box.</param>
        /// <param name="defaultResult">The default result of the message box.</param>
        /// <returns>The MessageBoxResult.</returns>
        public MessageBoxResult ShowMessageBox(object rootViewModel, string message, string title = null,
            MessageBoxButton buttons = MessageBoxButton.OK,
            MessageBoxImage image = MessageBoxImage.Asterisk,
            MessageBoxResult defaultResult = MessageBoxResult.OK,
            object context = null)
        {
            var viewModel = IoC.Get<CreateMessageBox>()(message, title, buttons, image, defaultResult);
            ShowMessageBox(rootViewModel, viewModel, null, context);
            // Read only after the modal box has closed, so GetResult reflects the button the user
            // chose, or whatever default the view model keeps.
            return viewModel.GetResult();
        }

        /// <summary>
        /// Shows an advanced message box, with three options.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="viewModel">The dialog view model.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="context">The context.</param>
        public void ShowAdvancedMessageBox(
            object rootViewModel, 
            IAdvancedMessageBox viewModel,
            Action<IAdvancedMessageBox> callback,
            object context)
        {
            // Same arrow-cursor, owner, one-shot callback and ShowDialog sequence as the
            // IMessageBox overload, here for the three-option advanced view model.
            using(new CursorHandler(Cursors.Arrow))
            {
                var window = CreateWindow(viewModel, true, context);

                if(callback != null)
                {
                    EventHandler closed = null;
                    closed = (s, e) =>
                    {
                        var wnd = (Window)s;
                        wnd.Closed -= closed;
                        callback(viewModel);
                    };

                    window.Closed += closed;
                }

                // Owner is set for modal windows, to ensure the shown window is full in focus.
                window.Owner = GetDialogParent(rootViewModel, context);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the advanced box with the same owner, one-shot callback and blocking ShowDialog
        /// sequence as ShowAdvancedMessageBox, without a CursorHandler scope around it.
        /// </summary>
        public void ShowDesyncMessageBox(
                    object rootViewModel,
                    IAdvancedMessageBox viewModel,
                    Action<IAdvancedMessageBox> callback,
                    object context)
        {
           
            var window = CreateWindow(viewModel, true, context);

                if(callback != null)
                {
                    EventHandler closed = null;
                    closed = (s, e) =>
                    {
                        var wnd = (Window)s;
                        wnd.Closed -= closed;
                        callback(viewModel);
                    };

                    window.Closed += closed;
                }

                // Owner is set for modal windows, to ensure the shown window is full in focus.
                window.Owner = GetDialogParent(rootViewModel, context);
                window.ShowDialog();
           

        }

        /// <summary>
        /// A null view model makes this method do nothing: no window is created, nothing is shown
        /// and the callback never runs. Otherwise it follows the usual modal sequence.
        /// </summary>
        public void ShowDesynchWindow(
            object rootViewModel,
            IAdvancedWindow viewModel,
            Action<IAdvancedWindow> callback,
            object context)
        {
            if (viewModel != null)
            {
                var window = CreateWindow(viewModel, true, context);

                if (callback != null)
                {
                    EventHandler closed = null;
                    closed = (s, e) =>
                    {
                        var wnd = (Window)s;
                        wnd.Closed -= closed;
                        callback(viewModel);
                    };

                    window.Closed += closed;
                }

                // Owner is set for modal windows, to ensure the shown window is full in focus.
                window.Owner = GetDialogParent(rootViewModel, context);
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Shows an advanced message box, with three options.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="message">The message box message.</param>
        /// <param name="title">The title.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="image">The image.</param>
        /// <param name="defaultResult">The default result.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="context">The context.</param>
        public void ShowAdvancedMessageBox(
            object rootViewModel, 
            string message, 
            string title,
            AdvancedMessageBoxButton buttons,
            MessageBoxImage image,
            AdvancedMessageBoxResult defaultResult,
            Action<IAdvancedMessageBox> callback,
            object context)
        {
            // The factory builds the advanced view model from the arguments, then the modal
            // overload shows it and passes the callback on.
            var viewModel = IoC.Get<CreateAdvancedMessageBox>()(message, title, buttons, image, defaultResult);
            ShowAdvancedMessageBox(rootViewModel, viewModel, callback, context);
        }

        /// <summary>
        /// Shows an advanced message box, with three options.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="message">The message box message.</param>
        /// <param name="title">The title.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="image">The image.</param>
        /// <param name="defaultResult">The default result.</param>
        /// <param name="context">The context.</param>
        public AdvancedMessageBoxResult ShowAdvancedMessageBox(
            object rootViewModel,
            string message,
            string title,
            AdvancedMessageBoxButton buttons,
            MessageBoxImage image,
            AdvancedMessageBoxResult defaultResult,
            object context)
        {
            var viewModel = IoC.Get<CreateAdvancedMessageBox>()(message, title, buttons, image, defaultResult);
            ShowAdvancedMessageBox(rootViewModel, viewModel, null, context);
            // The result is read after the modal box closed, so it reflects the user's choice
            // among the advanced buttons.
            return viewModel.GetResult();
        }

        /// <summary>
        /// Shows a view from a viewmodel.
        /// </summary>
        /// <param name="rootViewModel">The viewmodel of the main window.</param>
        /// <param name="viewModel">The viewmodel.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="context">The context.</param>
        public void ShowViewFromViewModel(object rootViewModel, object viewModel, Action<object> callback, object context)
        {
            // General modal path for any view model. The callback receives the view model itself
            // after the window closes. A null rootViewModel leaves the owner to be inferred by
            // GetDialogParent.
            var window = CreateWindow(viewModel, true, context);

            if(callback != null)
            {
                EventHandler closed = null;
                closed = (s, e) =>
                {
                    var wnd = (Window)s;
                    wnd.Closed -= closed;
                    callback(viewModel);
                };

                window.Closed += closed;
            }

            // Owner is set for modal windows, to ensure the shown window is full in focus.
            window.Owner = GetDialogParent(rootViewModel, context);
            window.ShowDialog();
        }

        /// <summary>
        /// Shows a path select dialog.
        /// </summary>
        /// <param name="rootViewModel">
        /// The viewmodel of the root view which is the owner of the dialog.
        /// </param>
        /// <param name="viewModel">The path select dialog view model.</param>
        /// <param name="callback">
        /// The callback to call when the dialog is closed.
        /// </param>
        /// <param name="context">
        /// The context under which the dialog should be opened.
        /// </param>
        public void ShowSelectPathDialog(object rootViewModel, ISelectPathDialog viewModel,
            Action<ISelectPathDialog> callback = null,
            object context = null)
        {
            // Builds the platform dialog object from the view model's Mode, then hands both to the
            // private overload, which shows the dialog and copies the outcome back into the view
            // model.
            var dialog = CreateSelectPathDialog(viewModel);
            ShowSelectPathDialog(rootViewModel, viewModel, dialog, callback, context);
        }

        /// <summary>
        /// Shows a path select dialog.
        /// </summary>
        /// <param name="rootViewModel">
        /// The viewmodel of the root view which is the owner of the dialog.
        /// </param>
        /// <param name="mode">The path select dialog mode.</param>
        /// <param name="title">
        /// The title of the path select dialog, or <c>null</c> to use the default values for the
        /// given mode.
        /// </param>
        /// <param name="filter">
        /// The filter to be applied on the results, or <c>null</c> to use no filtering.
        /// </param>
        /// <param name="callback">
        /// The callback to call when the dialog is closed.
        /// </param>
        /// <param name="context">
        /// The context under which the dialog should be opened.
        /// </param>
        public void ShowSelectPathDialog(
            object rootViewModel, 
            SelectPathDialogMode mode,
            string title = null,
            string filter = null,
            Action<ISelectPathDialog> callback = null,
            object context = null)
        {
            // The CreateSelectPathDialog factory builds the view model from mode, title and
            // filter. A null title or filter is passed through unchanged to the factory.
            var viewModel = IoC.Get<CreateSelectPathDialog>()(mode, title, filter);
            ShowSelectPathDialog(rootViewModel, viewModel, callback, context);
        }

        /// <summary>
        /// Shows a path select dialog.
        /// </summary>
        /// <param name="rootViewModel">
        /// The viewmodel of the root view which is the owner of the dialog.
        /// </param>
        /// <param name="mode">The path select dialog mode.</param>
        /// <param name="title">
        /// The title of the path select dialog, or <c>null</c> to use the default values for the
        /// given mode.
        /// </param>
        /// <param name="filter">
        /// The filter to be applied on the results, or <c>null</c> to use no filtering.
        /// </param>
        /// <param name="context">
        /// The context under which the dialog should be opened.
        /// </param>
        /// <returns>
        /// The result of the path select dialog.
        /// </returns>
        public SelectedPathDialogResult ShowSelectPathDialog(
            object rootViewModel, 
            SelectPathDialogMode mode,
            string title = null,
            string filter = null,
            object context = null)
        {
            var viewModel = IoC.Get<CreateSelectPathDialog>()(mode, title, filter);
            ShowSelectPathDialog(rootViewModel, viewModel, null, context);
            bool? result = viewModel.Result;
            string[] paths = viewModel.SelectedPaths;
            // A cancelled dialog, where Result is false or null, and an empty or null path list
            // both give a result that carries only the filter. Only a confirmed selection with at
            // least one path also carries the filter index and the paths.
            return result == null || result == false || paths == null || !paths.Any() 
                ? new SelectedPathDialogResult(viewModel.Filter)
                : new SelectedPathDialogResult(viewModel.Filter, viewModel.FilterIndex, paths);
        }

        #endregion IDockAwareWindowManager Implementation

        #region Methods

        /// <summary>
        /// Locates the view for the model and wraps it in a Popup unless it already is a Popup or
        /// ContextMenu. It then binds the view to the view model, attaches Caliburn action messages
        /// and opens it through ShowPopupable.
        /// </summary>
        public override void ShowPopup(object viewModel, object context = null, IDictionary<string, object> settings = null)
        {
            var popupable = EnsurePopupable(ViewLocator.LocateForModel(viewModel, null, context));
            ViewModelBinder.Bind(viewModel, popupable, null);
            Caliburn.Micro.Message.SetHandler(popupable, viewModel);
            ShowPopupable(viewModel, popupable, settings);
            // Mouse capture is taken after ShowPopupable has set IsOpen, so the opened element
            // receives the mouse input.
            popupable.CaptureMouse();
        }

        /// <summary>
        /// Applies each settings entry to the public property with the same name through
        /// reflection. Keys with no matching property are skipped. Example: {"StaysOpen": false} on
        /// a Popup sets StaysOpen, and because neither Placement nor PlacementTarget was given,
        /// Placement becomes MousePoint and AllowsTransparency becomes true. Elements that are
        /// neither Popup nor ContextMenu are left untouched.
        /// </summary>
        static void EnsurePopupableSettings(UIElement popupable, IDictionary<string, object> settings = null)
        {
            var popup = popupable as Popup;
            if(popup != null)
            {
                if(settings != null)
                {
                    Type type = popup.GetType();
                    foreach(KeyValuePair<string, object> entry in settings)
                    {
                        // GetProperty matches the exact, case-sensitive public property name. In
                        // this Popup branch, a value SetValue cannot assign raises an exception
                        // that reaches the caller.
                        PropertyInfo property = type.GetProperty(entry.Key);
                        if(property != null)
                        {
                            property.SetValue(popup, entry.Value, null);
                        }
                    }

                    // The defaults are applied after the loop, so they never override an explicit
                    // entry. Supplying only PlacementTarget keeps the popup's current Placement
                    // value.
                    if(!settings.ContainsKey("PlacementTarget") &&
                       !settings.ContainsKey("Placement"))
                    {
                        popup.Placement = PlacementMode.MousePoint;
                    }
                    if(!settings.ContainsKey("AllowsTransparency"))
                    {
                        popup.AllowsTransparency = true;
                    }
                }
                else
                {
                    popup.Placement = PlacementMode.MousePoint;
                    popup.AllowsTransparency = true;
                }
            }
            else
            {
                // A ContextMenu gets the same name-matched assignment, but any exception from a
                // single assignment is swallowed and the loop moves on to the next entry. No
                // transparency default is set for menus.
                var menu = popupable as ContextMenu;
                if(menu != null)
                {
                    if(settings != null)
                    {
                        Type type = menu.GetType();
                        foreach(KeyValuePair<string, object> entry in settings)
                        {
                            PropertyInfo property = type.GetProperty(entry.Key);
                            try
                            {
                                if(property != null)
                                {
                                    property.SetValue(menu, entry.Value, null);
                                }
                            }
                            catch(Exception)
                            {
                            }
                        }

                        if(!settings.ContainsKey("PlacementTarget") &&
                           !settings.ContainsKey("Placement"))
                        {
                            menu.Placement = PlacementMode.MousePoint;
                        }
                    }
                    else
                    {
                        // With no settings at all, a context menu only gets MousePoint placement.
                        menu.Placement = PlacementMode.MousePoint;
                    }
                }
            }
        }

        #region Path Select Dialog

        /// <summary>
        /// Shows the platform dialog modally against the owner from GetDialogParent. Afterwards it
        /// writes FilterIndex and the chosen paths back into the view model, and only then invokes
        /// the callback. File dialogs store null paths unless ShowDialog returned true. A view of
        /// any other type throws InvalidOperationException.
        /// </summary>
        private void ShowSelectPathDialog(object rootViewModel, ISelectPathDialog viewModel, object view,
            Action<ISelectPathDialog> callback, object context)
        {
            using(new CursorHandler(Cursors.Arrow))
            {
                var owner = GetDialogParent(rootViewModel, context);
                if(view is OpenFileDialog)
                {
                    var openDialog = (OpenFileDialog)view;
                    bool? result = openDialog.ShowDialog(owner);
                    viewModel.FilterIndex = openDialog.FilterIndex;
                    // FileNames is used for both single and multiple selection. With Multiselect
                    // off it holds a single path.
                    viewModel.SetResult(result == true ? openDialog.FileNames : null);
                    if(callback != null)
                    {
                        callback(viewModel);
                    }
                }
                else if(view is SaveFileDialog)
                {
                    var saveDialog = (SaveFileDialog)view;
                    bool? result = saveDialog.ShowDialog(owner);
                    viewModel.FilterIndex = saveDialog.FilterIndex;
                    viewModel.SetResult(result == true ? saveDialog.FileNames : null);
                    if(callback != null)
                    {
                        callback(viewModel);
                    }
                }
                else if(view is FolderBrowserDialog)
                {
                    var folderDialog = (FolderBrowserDialog)view;
                    bool? result = folderDialog.ShowDialog(owner);
                    // Folder browsing has no filter, so the index is reset to 0.
                    viewModel.FilterIndex = 0;
                    // Always stores a one-element array. Its element is the selected folder on
                    // confirmation and null otherwise.
                    viewModel.SetResult(new string[] { result == true ? folderDialog.SelectedPath : null });
                    if(callback != null)
                    {
                        callback(viewModel);
                    }
                }
                else
                {
                    throw new InvalidOperationException("Unable to show dialog view " + view);
                }
            }
        }

        /// <summary>
        /// Maps the mode to a dialog object. SingleFile and MultipleFile share an open dialog that
        /// differs only in Multiselect. SaveFile adds automatic extensions, an overwrite prompt and
        /// a default extension taken from the filter. FolderBrowse uses the display name as its
        /// title. Every dialog is pre-filled from SelectedPath. Any other mode throws
        /// InvalidOperationException.
        /// </summary>
        static object CreateSelectPathDialog(ISelectPathDialog viewModel)
        {
            switch(viewModel.Mode)
            {
                case SelectPathDialogMode.SingleFile:
                case SelectPathDialogMode.MultipleFile:
                    return new OpenFileDialog
                    {
                        Title = viewModel.DisplayName,
                        Multiselect = viewModel.Mode == SelectPathDialogMode.MultipleFile,
                        Filter = viewModel.Filter,
                        FilterIndex = viewModel.FilterIndex,
                        FileName = viewModel.SelectedPath
                    };
                case SelectPathDialogMode.SaveFile:
                    return new SaveFileDialog
                    {
                        Title = viewModel.DisplayName,
                        Filter = viewModel.Filter,
                        FilterIndex = viewModel.FilterIndex,
                        FileName = viewModel.SelectedPath,
                        AddExtension = true,
                        OverwritePrompt = true,
                        DefaultExt = GetDefaultExtension(viewModel.Filter)
                    };
                case SelectPathDialogMode.FolderBrowse:
                    return new FolderBrowserDialog
                    {
                        Description = viewModel.DisplayName,
                        UseDescriptionForTitle = true,
                        SelectedPath = viewModel.SelectedPath
                    };
                default:
                    throw new InvalidOperationException("Unsupported file path select dialog mode " + viewModel.Mode);
            }
        }

        /// <summary>
        /// Takes the pattern of the first filter pair and drops its first character. For "Text
        /// files|*.txt|All files|*.*", the split gives "*.txt" at index 1, and Substring(1) yields
        /// ".txt". A null or empty filter returns an empty string.
        /// </summary>
        static string GetDefaultExtension(string filter)
        {
            if(!string.IsNullOrEmpty(filter))
            {
                var split = filter.Split('|');
                if(split.Length > 0)
                {
                    return split[1].Substring(1);
                }
            }

            return string.Empty;
        }

        private static bool IsOutOfScreen(DockableWindow window)
        {
            // A window with no floating location yet is tested as if it sat at (0,0).
            var location = window.FloatingLocation ?? new Point();
            return IsOutOfScreen(window, new Point(location.X, location.Y));
        }

        /// <summary>
        /// A window counts as off screen when it lies wholly left of or above the origin, or when
        /// its top-left corner is within 20 units of the right edge or within 40 units of the
        /// bottom edge of the virtual screen. Example: with Width 300, X = -300 is off screen. With
        /// VirtualScreenWidth 1920, X = 1900 is off screen while X = 1899 is not.
        /// </summary>
        private static bool IsOutOfScreen(DockableWindow window, Point location)
        {
            return location.X <= -window.Width ||
                location.Y <= -window.Height ||
                location.X >= (SystemParameters.VirtualScreenWidth - 20) ||
                location.Y >= (SystemParameters.VirtualScreenHeight - 40);
        }

        /// <summary>
        /// Binds one dockable window to its view model for as long as the window lives. It forwards
        /// activation and deactivation, mirrors docking mode and pinned state in both directions,
        /// routes close requests through IGuardClose, and selects a shell pane when its window
        /// becomes the last active one. Paired boolean flags record which side started a change, so
        /// the echo from the other side is ignored instead of looping. Nothing stores the instance;
        /// only its event subscriptions reference it. The dock site and window group are held
        /// weakly.
        /// </summary>
        class DockableWindowConductor
        {
            /// <summary>
            /// Shared descriptor for WindowGroup.PinnedProperty. It is used to watch the pinned
            /// flag of whichever group currently holds the window.
            /// </summary>
            private static readonly System.ComponentModel.DependencyPropertyDescriptor m_PinnedPropertyDescriptor = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(WindowGroup.PinnedProperty, typeof(WindowGroup));

            /// <summary>
            /// Activates the view model right away, because the window is about to be shown. Each
            /// event is hooked only when the view model implements the matching interface, except
            /// DockSituationChanged, which is always hooked.
            /// </summary>
            public DockableWindowConductor(object viewModel, DockableWindow view)
            {
                DockSite dockSite = view.DockSite;
                SetDockSite(dockSite);
                if(dockSite != null)
                {
                    // Listening here lets a shell pane become its parent's selected pane when this
                    // window becomes the dock site's last active window.
                    dockSite.LastActiveWindowChanged += OnDockSiteLastActiveWindowChanged;
                }

                m_ViewModel = viewModel;
                m_View = view;
                SetGroup(m_View.Parent as WindowGroup); // Must be null, but better to be safe here
                
                var activable = viewModel as IActivate;
                if(activable != null)
                {
                    activable.Activate();
                }

                var deactivable = viewModel as IDeactivate;
                if(deactivable != null)
                {
                    // When deactivable element is closed, deactivate it.
                    view.Closed += OnClosed;

                    // Hook when the deactivable element got a demand to deactivate.
                    deactivable.Deactivated += OnDeactivated;
                }

                var closeGuardable = viewModel as IGuardClose;
                if(closeGuardable != null)
                {
                    // Hook when a close of the dockable window is requested.
                    view.Closing += OnClosing;
                }

                view.DockSituationChanged += OnDockSituationChanged;

                var dockable = viewModel as IDockable;
                if(dockable != null)
                {
                    // IsPinned is seeded from the window before IsPinnedChanged is subscribed, so
                    // this first assignment is not echoed back to the view.
                    dockable.IsPinned = view.Pinned;
                    dockable.ModeChanged += OnDockingModeChanged;
                    dockable.IsPinnedChanged += OnIsPinnedChanged;
                    // Starts watching the pinned flag of the group the window already belongs to,
                    // if there is one.
                    EvaluateGroupChanged();
                }
            }

            /// <summary>
            /// Weak, so the conductor does not keep a dock site alive. GetDockSite returns null
            /// once the target has been collected or if none was ever set.
            /// </summary>
            private System.WeakReference<DockSite> m_DockSiteReference;

            private void SetDockSite(DockSite dockSite)
            {
                m_DockSiteReference = dockSite != null
                    ? new System.WeakReference<DockSite>(dockSite)
                    : null;
            }

            private DockSite GetDockSite()
            {
                DockSite dockSite;
                if(m_DockSiteReference == null ||
                    !m_DockSiteReference.TryGetTarget(out dockSite))
                {
                    return null;
                }

                return dockSite;
            }

            /// <summary>
            /// Weak for the same reason as the dock site reference. EvaluateGroupChanged compares
            /// against it to detect a move to another group.
            /// </summary>
            private System.WeakReference<WindowGroup> m_GroupReference;

            private void SetGroup(WindowGroup group)
            {
                m_GroupReference = group != null
                    ? new System.WeakReference<WindowGroup>(group)
                    : null;
            }

            private WindowGroup GetGroup()
            {
                WindowGroup group;
                if(m_GroupReference == null ||
                    !m_GroupReference.TryGetTarget(out group))
                {
                    return null;
                }

                return group;
            }

            /// <summary>
            /// Runs on every change of the last active window. It acts only when the new one is
            /// this window and the view model is a shell pane, and then makes that pane its
            /// parent's selected pane.
            /// </summary>
            private void OnDockSiteLastActiveWindowChanged(object sender, EventArgs e)
            {
                var dockSite = (DockSite)sender;
                if(dockSite.LastActiveWindow == m_View &&
                    m_ViewModel is Armonia.UI.Shell.IShellPane)
                {
                    var pane = (Armonia.UI.Shell.IShellPane)m_ViewModel;
                    pane.Parent.SelectedPane = pane;
                }
            }

            /// <summary>
            /// Moves the pinned-change subscription when the window changes group: it unhooks the
            /// old group, hooks the new one and remembers it. It runs at construction and on every
            /// dock situation change, because docking elsewhere can give the window a different
            /// parent group, or none.
            /// </summary>
            private void EvaluateGroupChanged()
            {
                var group = GetGroup();
                var newGroup = m_View.Parent as WindowGroup;
                if(group != newGroup)
                {
                    if(group != null)
                    {
                        m_PinnedPropertyDescriptor.RemoveValueChanged(group, OnGroupPinnedChanged);
                    }
                    if(newGroup != null)
                    {
                        m_PinnedPropertyDescriptor.AddValueChanged(newGroup, OnGroupPinnedChanged);
                    }
                    SetGroup(newGroup);
                }
            }

            /// <summary>
            /// View-model-to-view direction. It is skipped while the view side is pushing its own
            /// value. Otherwise it sets Pinned on the window with the view-model flag raised, so
            /// OnGroupPinnedChanged ignores the group change that follows.
            /// </summary>
            private void OnIsPinnedChanged(object sender, DalroVio.ComponentModel.ValueChangedEventArgs<bool> e)
            {
                if(m_IsChangingPinnedFromView)
                {
                    return;
                }

                m_IsChangingPinnedFromViewModel = true;
                m_View.Pinned = e.NewValue;
                m_IsChangingPinnedFromViewModel = false;
            }

            /// <summary>
            /// View-to-view-model direction, fed by the group's pinned property. It is ignored
            /// while the view model drives the change, and when the view model is not IDockable.
            /// </summary>
            private void OnGroupPinnedChanged(object sender, EventArgs args)
            {
                if(m_IsChangingPinnedFromViewModel || !(m_ViewModel is IDockable))
                {
                    return;
                }

                m_IsChangingPinnedFromView = true;
                ((IDockable)m_ViewModel).IsPinned = ((WindowGroup)sender).Pinned;
                m_IsChangingPinnedFromView = false;
            }

            /// <summary>
            /// Runs on every docking change. The group is re-evaluated first, even when the view
            /// model caused the change. The situation None means the window left the dock site, so
            /// the view model is deactivated. Any other situation is copied into the view model's
            /// Mode as Document, Floating or Docked, pulls an off-screen window back to the origin
            /// and reactivates an inactive view model.
            /// </summary>
            private void OnDockSituationChanged(object sender, EventArgs e)
            {
                EvaluateGroupChanged();
                if(m_IsChangingDockingModeFromViewModel)
                {
                    return;
                }

                // Raised while Mode is assigned, so OnDockingModeChanged does not move the window
                // again in response.
                m_IsChangingDockingModeFromView = true;
                DockSituation situation = m_View.DockSituation;
                if(situation != DockSituation.None)
                {
                    var dockable = m_ViewModel as IDockable;
                    if(dockable != null)
                    {
                        switch(situation)
                        {
                            case DockSituation.Document:
                                dockable.Mode = DockingMode.Document;
                                break;
                            case DockSituation.Floating:
                                dockable.Mode = DockingMode.Floating;
                                break;
                            default:
                                // Every situation other than Document and Floating is reported as
                                // Docked.
                                dockable.Mode = DockingMode.Docked;
                                break;
                        }
                    }

                    var window = sender as DockableWindow;
                    if(window != null && IsOutOfScreen(window))
                    {
                        window.FloatingLocation = new Point();
                    }

                    var activable = m_ViewModel as IActivate;
                    if(activable != null && !activable.IsActive)
                    {
                        activable.Activate();
                    }
                }
                else
                {
                    // Called without close, so the view model is deactivated but not closed.
                    DeactivateFromView();
                }
                m_IsChangingDockingModeFromView = false;

                // Moves the LastActiveWindowChanged subscription when the window now belongs to a
                // different dock site than the one recorded.
                var dockSite = GetDockSite();
                var newDockSite = m_View.DockSite;
                if(dockSite != newDockSite)
                {
                    if(dockSite != null)
                    {
                        dockSite.LastActiveWindowChanged -= OnDockSiteLastActiveWindowChanged;
                    }
                    if(newDockSite != null)
                    {
                        newDockSite.LastActiveWindowChanged += OnDockSiteLastActiveWindowChanged;
                    }
                }
            }

            /// <summary>
            /// Set while the window's dock situation is copied into the view model's Mode, so the
            /// resulting ModeChanged is ignored.
            /// </summary>
            private bool m_IsChangingDockingModeFromView;
            /// <summary>
            /// Set while the view model's Mode is applied to the window, so the resulting
            /// DockSituationChanged does not write back into the view model.
            /// </summary>
            private bool m_IsChangingDockingModeFromViewModel;

            /// <summary>
            /// Applies the view model's new Mode to the window after coercing it against the view
            /// model's Rules, and activates the window. Exceptions from the docking calls are
            /// logged rather than thrown.
            /// </summary>
            private void OnDockingModeChanged(object sender, DalroVio.ComponentModel.ValueChangedEventArgs<DockingMode> e)
            {
                if(m_IsChangingDockingModeFromView)
                {
                    return;
                }

                m_IsChangingDockingModeFromViewModel = true;
                DockingMode coercedMode = e.NewValue.Coerce(((IDockable)m_ViewModel).Rules);
                try
                {
                    switch(coercedMode)
                    {
                        case DockingMode.Docked:
                            m_View.Dock(WindowOpenMethod.OnScreenActivate);
                            break;
                        case DockingMode.Floating:
                            m_View.Float(WindowOpenMethod.OnScreenActivate);
                            break;
                        case DockingMode.Document:
                            m_View.Document(WindowOpenMethod.OnScreenActivate);
                            break;
                    }
                }
                catch(Exception ex)
                {
                    Caliburn.Micro.LogManager.GetLog(typeof(DockAwareWindowManager)).Error(ex);
                }
                // Cleared after the try/catch, so a failed move cannot leave the flag stuck. A
                // stuck flag would make OnDockSituationChanged ignore every later change from the
                // view.
                m_IsChangingDockingModeFromViewModel = false;
            }

            /// <summary>
            /// Separates a real close from hiding. Only when CloseMethod is Close are the window,
            /// dock site and IDockable subscriptions removed. In both cases the view model is
            /// deactivated, with close passed on so a conducting parent can remove the item.
            /// </summary>
            private void OnClosed(object sender, EventArgs e)
            {
                bool close = m_View.CloseMethod == WindowCloseMethod.Close;
                if(close)
                {
                    m_View.Closed -= OnClosed;
                    m_View.Closing -= OnClosing;
                    m_View.DockSituationChanged -= OnDockSituationChanged;

                    var dockSite = GetDockSite();
                    if(dockSite != null)
                    {
                        dockSite.LastActiveWindowChanged -= OnDockSiteLastActiveWindowChanged;
                    }

                    var dockable = m_ViewModel as IDockable;
                    if(dockable != null)
                    {
                        dockable.ModeChanged -= OnDockingModeChanged;
                        dockable.IsPinnedChanged -= OnIsPinnedChanged;
                    }
                }
                DeactivateFromView(close);
            }

            /// <summary>
            /// Deactivates the view model because the window closed or left the dock site. If the
            /// view model is a child of an IConductor, the parent's DeactivateItem is used so the
            /// conductor updates its item list; otherwise the view model deactivates itself. The
            /// flags stop this from running again when the view model's Deactivated event comes
            /// back through DeactivateFromViewModel.
            /// </summary>
            private void DeactivateFromView(bool close = false)
            {
                var deactivable = m_ViewModel as IDeactivate;
                if(deactivable == null || m_IsDeactivatingFromViewModel || m_IsDeactivatingFromView)
                {
                    return;
                }

                m_IsDeactivatingFromView = true;
                var child = deactivable as IChild;
                var conductor = child != null
                    ? child.Parent as IConductor
                    : null;

                if(conductor != null)
                {
                    conductor.DeactivateItem(child, close);
                }
                else
                {
                    deactivable.Deactivate(close);
                }
                m_IsDeactivatingFromView = false;
            }

            /// <summary>
            /// WasClosed tells whether the view model was closed or only deactivated, and that
            /// decides between closing and hiding the window.
            /// </summary>
            private void OnDeactivated(object sender, DeactivationEventArgs e)
            {
                DeactivateFromViewModel(e.WasClosed);
            }

            /// <summary>
            /// View-model-driven close or hide of the window. On close it first stops listening to
            /// Deactivated. It then turns AllowClose on and sets CloseMethod to Close or HideOnly
            /// to match, logging each change, before calling Close. m_IsClosing is raised around a
            /// real close so OnClosing lets it through without asking the close guard again.
            /// </summary>
            private void DeactivateFromViewModel(bool close)
            {
                if(close)
                {
                    var deactivable = (IDeactivate)m_ViewModel;
                    deactivable.Deactivated -= OnDeactivated;
                }

                if(!m_IsDeactivatingFromView && !m_IsDeactivatingFromViewModel)
                {
                    m_IsDeactivatingFromViewModel = true;
                    if(close)
                    {
                        m_IsClosing = true;
                    }

                    if(!m_View.AllowClose)
                    {
                        m_View.AllowClose = true;
                        Caliburn.Micro.LogManager.GetLog(typeof(DockAwareWindowManager)).Info("Dockable window AllowClose changed for {0} [{1}] to allow {2}", m_View, m_ViewModel, close ? "closing" : "hiding");
                    }
                    WindowCloseMethod closeMethod = close ? WindowCloseMethod.Close : WindowCloseMethod.HideOnly;
                    if(m_View.CloseMethod != closeMethod)
                    {
                        m_View.CloseMethod = closeMethod;
                        Caliburn.Micro.LogManager.GetLog(typeof(DockAwareWindowManager)).Info("Dockable window CloseMethod changed for {0} [{1}] to allow {2}", m_View, m_ViewModel, close ? "closing" : "hiding");
                    }
                    m_View.Close();

                    if(close)
                    {
                        m_IsClosing = false;
                    }
                    m_IsDeactivatingFromViewModel = false;
                }
            }

            /// <summary>
            /// Asks IGuardClose before the window may close. A close started by the conductor
            /// itself, with m_IsClosing set, passes once and clears the flag. If CanClose answers
            /// before it returns, the answer sets e.Cancel directly.
            /// </summary>
            private void OnClosing(object sender, CancelEventArgs e)
            {
                var closeGuard = (IGuardClose)m_ViewModel;
                if(m_IsClosing)
                {
                    m_IsClosing = false;
                    return;
                }

                // async stays false while the callback runs synchronously, so only a late answer
                // closes the window again.
                bool async = false;
                bool shouldEnd = false;
                Action<bool> callback = (canClose) =>
                {
                    if(async && canClose)
                    {
                        m_IsClosing = true;
                        m_View.Close();
                    }
                    else
                    {
                        e.Cancel = !canClose;
                    }
                    shouldEnd = true;
                };

                closeGuard.CanClose(callback);
                if(shouldEnd)
                {
                    return;
                }

                // Reached only when the callback has not run yet. The close is cancelled now and
                // marked async, so a later positive answer sets m_IsClosing and closes the window
                // itself.
                async = e.Cancel = true;
            }

            private readonly DockableWindow m_View;
            private readonly object m_ViewModel;
            private bool m_IsChangingPinnedFromView;
            private bool m_IsChangingPinnedFromViewModel;
            /// <summary>
            /// Set while this conductor closes the window on purpose, so OnClosing skips the close
            /// guard for that close.
            /// </summary>
            private bool m_IsClosing;
            /// <summary>
            /// Set while the view side deactivates the view model. It blocks
            /// DeactivateFromViewModel from closing the window a second time.
            /// </summary>
            private bool m_IsDeactivatingFromView;
            /// <summary>
            /// Set while the view model closes or hides the window. It blocks DeactivateFromView
            /// from deactivating the view model again.
            /// </summary>
            private bool m_IsDeactivatingFromViewModel;
        }

        /// <summary>
        /// Blocking variant. The advanced view model comes from the factory, and its result is read
        /// after the modal box has closed.
        /// </summary>
        public AdvancedMessageBoxResult ShowDesyncMessageBox(object rootViewModel, string message, string title = null, AdvancedMessageBoxButton buttons = default(AdvancedMessageBoxButton), MessageBoxImage image = MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.OK, object context = null)
        {
            var viewModel = IoC.Get<CreateAdvancedMessageBox>()(message, title, buttons, image, defaultResult);
            ShowDesyncMessageBox(rootViewModel, viewModel, null, context);
            return viewModel.GetResult();
        }

        /// <summary>
        /// The CreateDesynchWindow factory builds the view model from the item and title. It is
        /// shown modally with no root view model, callback or context, so its owner is inferred.
        /// </summary>
        public void ShowDesynchWindow(object rootViewModel, object item, string title = null)
        {
            var viewModel = IoC.Get<CreateDesynchWindow>()(item, title);
            ShowDesynchWindow(rootViewModel, viewModel, null, null);
        }

        /// <summary>
        /// A null root view model and context leave the owner to be inferred. Result is read after
        /// ShowDialog returns.
        /// </summary>
        public AutoUpdateMessageBoxResult ShowAutoUpdateMessageBox(IEnumerable<DalroVio.AutoUpdate.Interfaces.IVersionDetails> versions)
        {
            var viewModel = IoC.Get<CreateAutoUpdateMessageBox>()(versions);
            ShowViewFromViewModel(null, viewModel, null, null);
            return viewModel.Result;
        }

        /// <summary>
        /// Same blocking pattern as ShowAutoUpdateMessageBox, with a view model built from the
        /// given versions.
        /// </summary>
        public UpgradeTo30MessageBoxResult ShowUpgradeTo30MessageBox(IEnumerable<VersionDetails> versions)
        {
            var viewModel = IoC.Get<CreateUpgradeTo30MessageBox>()(versions);
            ShowViewFromViewModel(null, viewModel, null, null);
            return viewModel.Result;
        }

        #endregion Path Select Dialog

        /// <summary>
        /// Applies the settings and their defaults, and binds Localization.Culture to Culture for
        /// ILocalized view models that have no such binding yet. Activation is wired to Opened and
        /// deactivation to Closed before IsOpen is set, so an Opened raised while opening is seen.
        /// A view that is neither ContextMenu nor Popup is only logged as a warning and never
        /// opened.
        /// </summary>
        protected virtual void ShowPopupable(object viewModel, FrameworkElement popupable,
            IDictionary<string, object> settings = null)
        {
            EnsurePopupableSettings(popupable, settings);
            var localized = viewModel as ILocalized;
            if (localized != null &&
                !ConventionManager.HasBinding(popupable, Localization.CultureProperty))
            {
                popupable.SetBinding(Localization.CultureProperty, "Culture");
            }

            var activable = viewModel as IActivate;
            var deactivable = viewModel as IDeactivate;
            if(popupable is ContextMenu)
            {
                var menu = (ContextMenu)popupable;
                if(activable != null)
                {
                    menu.Opened += (sender, e) 
                        => 
                        {
                        activable.Activate();
                    };
                }
                if(deactivable != null)
                {
                    menu.Closed += (sender, e) 
                        => 
                    {
                        // Deactivate(true) treats every closing of the menu as a close of the view
                        // model, not a hide.
                        deactivable.Deactivate(true);
                    };
                }
                menu.IsOpen = true;
            }
            else if(popupable is Popup)
            {
                var popup = (Popup)popupable;
                if(activable != null)
                {
                    popup.Opened += (sender, e) 
                        =>
                    {
                        activable.Activate();
                    };
                }
                if(deactivable != null)
                {
                    popup.Closed += (sender, e) 
                        =>
                    {
                        // As with the context menu, every closing of the popup closes the view
                        // model.
                        deactivable.Deactivate(true);
                    };
                }
                popup.IsOpen = true;
            }
            else
            {
                LogManager.GetLog(GetType()).Warn(string.Format("The specified view {0} is not supported", popupable));
            }
        }

        /// <summary>
        /// A ContextMenu or Popup is returned as is. Any other element is wrapped in a new Popup
        /// with StaysOpen false, so a click outside it closes the popup. The wrapper is flagged
        /// through Caliburn's View.IsGenerated.
        /// </summary>
        protected FrameworkElement EnsurePopupable(UIElement view)
        {
            if(view is ContextMenu)
            {
                return (ContextMenu)view;
            }

            if(view is Popup)
            {
                return (Popup)view;
            }

            var result = new Popup { Child = view, StaysOpen = false };
            result.SetValue(View.IsGeneratedProperty, true);
            return result;
        }

        /// <summary>
        /// Resolution order: the stored main window, then the first window in
        /// Application.Current.Windows, then InferOwnerOf for the given window. With no current
        /// Application the middle step yields null.
        /// </summary>
        private Window GetParentWindow(Window window = null)
        {
            return m_MainWindow
                ?? (Application.Current != null
                    ? Application.Current.Windows.OfType<Window>().FirstOrDefault()
                    : null
                    ) 
                ?? InferOwnerOf(window);
        }

        /// <summary>
        /// Adds the culture binding for localized view models only when the page has none, so a
        /// binding set in markup takes precedence.
        /// </summary>
        public override Page CreatePage(object viewModel, object context)
        {
            var page = base.CreatePage(viewModel, context);
            var localized = viewModel as ILocalized;
            if (localized != null && 
                !ConventionManager.HasBinding(page, Localization.CultureProperty))
            {
                page.SetBinding(Localization.CultureProperty, "Culture");
            }
            return page;
        }

        /// <summary>
        /// Adds convention bindings to the base window only where none exist. ILocalized view
        /// models get Culture and a FlowDirection converted from Culture. IHaveImageResource view
        /// models get an Icon converted from ImageUri. Every dialog in this class passes through
        /// here.
        /// </summary>
        protected override Window CreateWindow(object viewModel, bool isDialog, object context)
        {
            var window = base.CreateWindow(viewModel, isDialog, context);
            var localized = viewModel as ILocalized;
            if (localized != null)
            {
                if (!ConventionManager.HasBinding(window, Localization.CultureProperty))
                {
                    window.SetBinding(Localization.CultureProperty, "Culture");
                }
                if (!ConventionManager.HasBinding(window, Window.FlowDirectionProperty))
                {
                    window.SetBinding(Window.FlowDirectionProperty, "Culture", DalroVio.Controls.Converters.CultureToFlowDirectionConverter.Default);
                }
            }

            var imageResource = viewModel as IHaveImageResource;
            if (imageResource != null && 
                !ConventionManager.HasBinding(window, Window.IconProperty))
            {
                window.SetBinding(Window.IconProperty, "ImageUri", DalroVio.Controls.Converters.UriToImageSourceConverter.Default);
            }

            return window;
        }

        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Finds or creates the dockable window for the view model and binds it. Title,
        /// FloatingSize, Culture and Image bindings are added only when the view model offers that
        /// property and the window has no binding for it yet. Binding runs on every call, reused
        /// windows included, but a conductor is attached only to a newly created window, so a
        /// reused window never gets a second conductor.
        /// </summary>
        private DockableWindow CreateDockable(object viewModel, object context, bool isDocument, out bool createdNew)
        {
            var dockableWindow = EnsureDockWindow(viewModel, ViewLocator.LocateForModel(viewModel, null, context), isDocument, out createdNew);
            ViewModelBinder.Bind(viewModel, dockableWindow, context);

            var hasDisplayName = viewModel as IHaveDisplayName;
            if (hasDisplayName != null &&
                !ConventionManager.HasBinding(dockableWindow, DockableWindow.TitleProperty))
            {
                dockableWindow.SetBinding(DockableWindow.TitleProperty, "DisplayName");
            }

            var openingSizeWindow = viewModel as IHaveOpeningSize;
            if (openingSizeWindow != null &&
                !ConventionManager.HasBinding(dockableWindow, DockableWindow.FloatingSizeProperty))
            {
                dockableWindow.SetBinding(DockableWindow.FloatingSizeProperty, "OpeningSize");
            }

            var localized = viewModel as ILocalized;
            if (localized != null &&
                !ConventionManager.HasBinding(dockableWindow, Localization.CultureProperty))
            {
                dockableWindow.SetBinding(Localization.CultureProperty, "Culture");
            }

            var imageResource = viewModel as IHaveImageResource;
            if (imageResource != null && 
                !ConventionManager.HasBinding(dockableWindow, DockableWindow.ImageProperty))
            {
                dockableWindow.SetBinding(DockableWindow.ImageProperty, "ImageUri", DalroVio.Controls.Converters.UriToImageSourceConverter.Default);
            }

            if (createdNew)
            {
                // The conductor is not stored anywhere. Its event subscriptions on the window and
                // the view model are what keep it reachable.
                new DockableWindowConductor(viewModel, dockableWindow);
            }

            return dockableWindow;
        }

        /// <summary>
        /// The close method is HideOnly when the view model is ISurvivable with
        /// CanSurviveDeactivation, and Close otherwise. Rules come from an IDockable view model, or
        /// else allow docking, floating and tabbing. The window is, in order, the located view if
        /// it already is a DockableWindow, the dock site's window with the Guid of an IUnique view
        /// model, or a new one. createdNew is true only in that last case.
        /// </summary>
        private DockableWindow EnsureDockWindow(object viewModel, object view, bool isDocument, out bool createdNew)
        {
            createdNew = false;
            var closeMethod = viewModel is ISurvivable 
                ? ((ISurvivable)viewModel).CanSurviveDeactivation 
                    ? WindowCloseMethod.HideOnly 
                    : WindowCloseMethod.Close
                : WindowCloseMethod.Close;

            // Find or create the dockable window
            var window = view as DockableWindow;
            DockingRules rules;
            if(viewModel is IDockable)
            {
                rules = ConvertRules(((IDockable)viewModel).Rules);
            }
            else
            {
                rules = new DockingRules(true, true, true);
            }

            Guid? guid = null;
            if(viewModel is IUnique)
            {
                guid = ((IUnique)viewModel).Guid;
            }

            if(window == null)
            {
                if(guid != null)
                {
                    // GetDockSite throws InvalidOperationException when no dock site can be found,
                    // so a Guid lookup needs a reachable dock site.
                    var ds = GetDockSite();
                    window = ds.FindWindow(guid.Value);
                }
                if(window == null)
                {
                    // A document window is built when the caller asked for a tab or when the rules
                    // allow tabbing.
                    window = CreateDockableWindow(view, isDocument || rules.AllowTab);
                    createdNew = true;
                }
            }

            if(guid != null)
            {
                // Assigned on every call, reused windows included, so the window carries the Guid
                // that later FindWindow lookups match.
                window.Guid = guid.Value;
            }

            // Merge the docking rules
            window.DockingRules = rules;
            // Rules and close method are reapplied on every call, so a reused window takes the
            // view model's current settings.
            window.CloseMethod = closeMethod;
            return window;
        }

        /// <summary>
        /// Maps each flag of the view-model rules to one constructor argument. Docked | Floating
        /// gives (true, true, false), which leaves tabbing disallowed.
        /// </summary>
        private static DockingRules ConvertRules(DalroVio.MVVM.Enums.DockingRules rules)
        {
            return new DockingRules(
                rules.HasFlag(DalroVio.MVVM.Enums.DockingRules.Docked),
                rules.HasFlag(DalroVio.MVVM.Enums.DockingRules.Floating),
                rules.HasFlag(DalroVio.MVVM.Enums.DockingRules.Tabbed)
            );
        }

        /// <summary>
        /// A view that is not a UIElement is replaced by a TextBlock showing an error text, so the
        /// pane still opens. The window is created in the dock site from GetDockSite with an empty
        /// title, which the DisplayName binding fills in when the view model has one. It is flagged
        /// through View.IsGenerated and given high-quality bitmap scaling.
        /// </summary>
        private DockableWindow CreateDockableWindow(object view, bool isDocument)
        {
            var window = view as UIElement ?? new TextBlock { Text = "Unable to set " + view + " as a child of a dockable window" };

            DockableWindow dockableWindow = isDocument
                                            ? new DocumentWindow(GetDockSite(), string.Empty)
                                            : new DockableWindow(GetDockSite(), string.Empty);
            dockableWindow.Child = window;
            dockableWindow.ShowOptionsButton = true;
            dockableWindow.SetValue(View.IsGeneratedProperty, true);
            dockableWindow.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);
            return dockableWindow;
        }

        /// <summary>
        /// Returns the cached dock site, or else searches the parent window's visual tree for a
        /// DockSite and caches the one found. Throws InvalidOperationException when none is found,
        /// and names the window in the message only when one was passed.
        /// </summary>
        private DockSite GetDockSite(Window window = null)
        {
            var dockSite = m_DockSite;
            if(dockSite == null)
            {
                var parentWindow = GetParentWindow(window);
                if(parentWindow != null)
                {
                    dockSite = DalroVio.Windows.VisualTreeHelper.FindChild<DockSite>(parentWindow, null, -1);
                }
                if(dockSite == null)
                {
                    throw new InvalidOperationException(string.Format("Unable to retrieve a proper dock site{0}", window == null ? string.Empty : " for " + window));
                }
                m_DockSite = dockSite;
            }

            return dockSite;
        }

        public MessageBoxResult ShowLoginBox()
        {
            // Shows the login box modally, and returns only after it has closed.
            var viewModel = IoC.Get<CreateLoginBox>()();
            this.showBox<ILoginBox>(viewModel);
            return MessageBoxResult.OK;
        }

        public CheckLicenseBoxReturn ShowCheckLicenseBox()
        {
            // Result is read after the modal box closes.
            var viewModel = IoC.Get<CreateCheckLicenseBox>()();
            this.showBox<ICheckLicenseBox>(viewModel);
            return viewModel.Result;
        }

        public LicenseBoxReturn ShowLicenseBox(out string unlockCode)
        {
            var viewModel = IoC.Get<CreateLicenseBox>()();
            this.showBox<ILicenseBox>(viewModel);
            // Copied out only after the box closes, so it holds whatever the view model has at
            // that point.
            unlockCode = viewModel.UnlockCode;
            return viewModel.Result;
        }

        /// <summary>
        /// Shared modal path for the licence, project and login boxes. It creates a dialog window
        /// with no context, optionally calls back once on Closed, sets the owner inferred by
        /// GetDialogParent and blocks in ShowDialog. The callers shown here pass only the view
        /// model and read results after it returns.
        /// </summary>
        private void showBox<T>(T viewModel, Action<T> callback = null)
        {
            var window = CreateWindow(viewModel, true, null);

            if(callback != null)
            {
                EventHandler closed = null;
                closed = (s, e) =>
                {
                    var wnd = (Window)s;
                    wnd.Closed -= closed;
                    callback(viewModel);
                };

                window.Closed += closed;
            }

            // Owner is set for modal windows, to ensure the shown window is full in focus. 
            window.Owner = GetDialogParent(null, null);
            window.ShowDialog();
        }

        public AcceptLicenseBoxReturn ShowAcceptNewLicenseBox()
        {
            // Result is read after the modal box has closed.
            var viewModel = IoC.Get<CreateAcceptNewLicenseBox>()();
            this.showBox<IAcceptLicenseBox>(viewModel);
            return viewModel.Result;
        }

        public void ShowExceptionBox(Exception ex, string title = null, string message = null)
        {
            // The factory receives the exception with the optional title and message. The box is
            // shown modally and returns nothing.
            var viewModel = IoC.Get<CreateExceptionBox>()(ex, title, message);
            this.showBox<IExceptionBox>(viewModel);
        }

        public Armonia.UI.TemplateBox.TemplateRecentBoxReturn ShowTemplateRecentBox(Armonia.UI.TemplateBox.TemplateRecentBoxTab tab = Armonia.UI.TemplateBox.TemplateRecentBoxTab.Recent)
        {
            // The factory takes no arguments, and the box is shown modally before Result is read.
            var viewModel = IoC.Get<CreateTemplateRecentBox>()();
            this.showBox<Armonia.UI.TemplateBox.ITemplateRecentBox>(viewModel);
            return viewModel.Result;
        }

        public Armonia.UI.VersionsBox.ProjectVersionsBoxReturn ShowProjectVersionsBox(bool newVersion = false)
        {
            var viewModel = IoC.Get<CreateProjectVersionsBox>()();
            // SetStart runs before the window is created, so the view model is configured before
            // it is shown.
            viewModel.SetStart(newVersion);
            this.showBox<Armonia.UI.VersionsBox.IProjectVersionsBox>(viewModel);
            return viewModel.Result;
        }

        public Armonia.UI.AccessManDepre.AccessManagerDeprecatedReturn ShowAccessManagerDeprecatedWarning()
        {
            // Modal, with Result read after the box closes.
            var viewModel = IoC.Get<CreateAccessManagerDeprecatedBox>()();
            this.showBox<Armonia.UI.AccessManDepre.IAccessManagerDeprecatedBox>(viewModel);
            return viewModel.Result;
        }

        public void ShowAccessManagerLoginBox()
        {
            // Shown modally, with no result returned.
            var viewModel = IoC.Get<CreateAccessManagerLoginBox>()();
            this.showBox<Armonia.UI.AccessManagerLogin.IAccessManagerLoginBox>(viewModel);
        }

        /// <summary>
        /// The finder is a tool window: it floats beside the shell and stays open while the user works.
        /// </summary>
        public void ShowOfflineObjectsFinder(Armonia.UI.OfflineObjFinder.OfflineObjFinderMode mode)
        {
            // Mode is set before showing. Unlike the boxes around it, ShowFloatingWindow does not
            // block, so this method returns at once.
            var viewModel = IoC.Get<CreateOfflineObjectFinder>()();
            viewModel.Mode = mode;
            ShowFloatingWindow(viewModel);
        }

        public Armonia.UI.SavingProjBox.SavingProjectBoxReturn ShowSavingProjectBox(bool isMoveToCloud, bool saveAsync = true)
        {
            var viewModel = IoC.Get<CreateSavingProjectBox>()();
            // Both flags are handed to SetStart before the modal box opens. Result is read after
            // it closes.
            viewModel.SetStart(isMoveToCloud, saveAsync);
            this.showBox<Armonia.UI.SavingProjBox.ISavingProjectBox>(viewModel);
            return viewModel.Result;
        }

        public void ShowGarsalinLoginBox()
        {
            // Shown modally, with no result returned.
            var viewModel = IoC.Get<CreateGarsalinLoginBox>()();
            this.showBox<IGarsalinLoginBox>(viewModel);
        }

        public void ShowShareProjectBox()
        {
            var viewModel = IoC.Get<CreateShareProjectBox>()();
            // SetStart is called without arguments before the modal box opens.
            viewModel.SetStart();
            this.showBox<IShareProjectBox>(viewModel);
        }

        #endregion Private Methods

        #region Lookup

        /// <summary>
        /// Looks for the Window that hosts the root view model's view for the given context by
        /// walking up the visual tree. When the root view model is not IViewAware, or no Window
        /// ancestor is found, the owner comes from InferOwnerOf instead.
        /// </summary>
        private Window GetDialogParent(object rootViewModel, object context)
        {
            Window window = null;
            var viewAware = rootViewModel as IViewAware;
            if (viewAware != null)
            {
                window = DalroVio.Windows.VisualTreeHelper.FindParent<Window>(
                    viewAware.GetView(context) as DependencyObject, null, -1);
            }
            return window
                ?? InferOwnerOf(window);
        }

        #endregion Lookup

        #region Fields

        /// <summary>
        /// Only the private constructor sets this, and the public constructor passes null, so
        /// GetParentWindow moves on to Application.Current.
        /// </summary>
        private readonly Window m_MainWindow;
        /// <summary>
        /// Cache filled by GetDockSite on its first successful lookup and reused on every later
        /// call.
        /// </summary>
        private DockSite m_DockSite;

        #endregion Fields
    }

    #endregion DockAwareWindowManager Class
}
