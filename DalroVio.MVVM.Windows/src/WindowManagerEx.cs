using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows.Converters;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using DalroVio.Windows.AttachedBehaviours;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Input;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Extensions;
using DalroVio.MVVM.CardedMessageBox;
using DalroVio.MVVM.Windows.CardedMessageBox;
using System.Collections.Generic;
using DalroVio.MVVM.ImageMessageBox;
using System.Windows.Media;
using System.ComponentModel;
using System.Reflection;
using Localization = DalroVio.Windows.AttachedBehaviours.Localization;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Extens the default WindowManager
    /// </summary>
    public class WindowManagerEx : WindowManager, IWindowManagerEx
    {
        #region Statics

        /// <summary>
        /// Creates a new path dialog instance
        /// </summary>
        /// <param name="options"><see cref="SelectPathDialogOptions"/></param>
        /// <returns>Returns a new path dialog based on the request options</returns>
        public static object CreatePathDialog(SelectPathDialogOptions options)
        {
            // Every mode returns an unshown dialog object, and callers switch on its runtime type.
            // A mode added to the enum must also be handled here or it falls into the throw below.
            switch (options.Mode)
            {
                case SelectPathDialogMode.OpenFile:
                // OpenFile and OpenFiles share one dialog. They differ only in Multiselect.
                case SelectPathDialogMode.OpenFiles:
                #region code
                return new OpenFileDialog()
                {
                    Title = options.Title ?? string.Empty,
                    Multiselect = options.Mode == SelectPathDialogMode.OpenFiles,
                    Filter = options.Filter ?? string.Empty,
                    FilterIndex = options.FilterIndex,
                    FileName = options.FileName ?? string.Empty,
                    InitialDirectory = options.InitialDirectory ?? string.Empty,

                };
                #endregion

                case SelectPathDialogMode.SaveFile:
                #region code
                return new SaveFileDialog()
                {
                    Title = options.Title ?? string.Empty,
                    Filter = options.Filter ?? string.Empty,
                    FilterIndex = options.FilterIndex,
                    FileName = options.FileName ?? string.Empty,
                    InitialDirectory = options.InitialDirectory ?? string.Empty,
                    AddExtension = true,
                    OverwritePrompt = true,
                    DefaultExt = GetDefaultExtension(options.Filter ?? string.Empty, options.FilterIndex),
                };
                #endregion

                case SelectPathDialogMode.SelectFolder:
                #region code
                return new FolderBrowserDialog()
                {
                    Description = options.Title ?? string.Empty,
                    UseDescriptionForTitle = true,
                    SelectedPath = options.FileName ?? string.Empty,
                    InitialDirectory = options.InitialDirectory ?? string.Empty,
                };
                #endregion

                default:
                    throw new InvalidOperationException($"Unsupported file path select dialog mode {options.Mode.ToString()}");
            }
        }

        #endregion

        #region Method Overrides

        /// <summary>
        /// See Caliburn.Micro.WindowManager.CreateWindow
        /// </summary>
        protected override Window CreateWindow(object viewModel, bool isDialog, object context)
        {
            // The base call creates the window and binds it. The bindings added below are only
            // defaults, and each is skipped when the view already binds that property itself.
            var view = base.CreateWindow(viewModel, isDialog, context);

            // join culture with window localized service
            if (viewModel is ILocalized)
            {
                if (!ConventionManager.HasBinding(view, Localization.CultureProperty))
                    view.SetBinding(Localization.CultureProperty, nameof(ILocalized.Culture));
                if (!ConventionManager.HasBinding(view, FrameworkElement.FlowDirectionProperty))
                    view.SetBinding(FrameworkElement.FlowDirectionProperty, nameof(ILocalized.Culture), CultureToFlowDirectionConverter.Default);
            }

            // bind the window icon to the image resource of the viewmodel
            if (viewModel is IHaveImageResource)
            {
                if (!ConventionManager.HasBinding(view, Window.IconProperty))
                    view.SetBinding(Window.IconProperty, nameof(IHaveImageResource.ImageUri), UriToImageSourceConverter.Default);
            }

            // Fixed dimensions are applied after the base window is created, so they overwrite any
            // size the view itself sets.
            if (viewModel is IHaveCustomDimensions dimensions)
            {
                view.Width = dimensions.Width;
                view.Height = dimensions.Height;
            }

            return view;
        }

        /// <summary>
        /// Ensures the view is popupable
        /// </summary>
        /// <param name="view">The view to pupupable</param>
        /// <returns>Returns the strong view if the view is a duck-type a popup or a wrapped the view on a new popupable instance</returns>
        protected FrameworkElement EnsurePopupable(UIElement view)
        {
            // A ContextMenu or Popup view is used as is. Any other element is wrapped in a new
            // light-dismiss popup.
            var contextmenu = view as ContextMenu;
            if (contextmenu != null)
                return contextmenu;

            var popup = view as Popup;
            if (popup != null)
                return popup;

            popup = new Popup()
            {
                Child = view,
                StaysOpen = false,
            };
            // The wrapper is marked as generated so it is not mistaken for a view the user
            // declared.
            popup.SetValue(Caliburn.Micro.View.IsGeneratedProperty, true);

            return popup;
        }

        /// <summary>
        /// Ensures the popupable has the correct settings
        /// </summary>
        /// <param name="popupable"></param>
        protected static void EnsurePopupableSettings(UIElement popupable, global::System.Collections.Generic.IDictionary<global::System.String, global::System.Object>? settings = null)
        {
            {
                var popup = popupable as Popup;
                if (popup != null)
                {

                    if (settings != null)
                    {
                        var type = popup.GetType();
                        foreach (var k in settings)
                        {
                            var prop = type.GetProperty(k.Key);
                            if (prop != null)
                            {
                                // Popup setters are not wrapped in try/catch, so a value of the
                                // wrong type throws out of this method. The context menu branch
                                // below swallows that failure instead.
                                prop.SetValue(popup, k.Value, null);
                            }
                        }

                        // Mouse placement is the default only when neither a placement target nor
                        // a placement mode was supplied.
                        if (!settings.ContainsKey(nameof(popup.PlacementTarget)) && !settings.ContainsKey(nameof(popup.Placement)))
                        {
                            popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                        }
                        if (!settings.ContainsKey(nameof(popup.AllowsTransparency)))
                        {
                            popup.AllowsTransparency = true;
                        }
                    }
                    else
                    {
                        popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                        popup.AllowsTransparency = true;
                    }
                    return;
                }
            }
            {
                var contextMenu = popupable as ContextMenu;
                if (contextMenu != null)
                {
                    if (settings != null)
                    {
                        var type = contextMenu.GetType();
                        foreach (var k in settings)
                        {
                            var prop = type.GetProperty(k.Key);
                            try
                            {
                                if (prop != null)
                                {
                                    prop.SetValue(contextMenu, k.Value, null);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        if (!settings.ContainsKey(nameof(contextMenu.PlacementTarget)) && !settings.ContainsKey(nameof(contextMenu.Placement)))
                        {
                            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                        }
                    }
                    else
                    {
                        contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Mouse;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the extension of the filter
        /// </summary>
        /// <param name="filter">The Filter to examine</param>
        /// <param name="filterIndex">The Filter number</param>
        /// <returns>Returns the defulat filter extension or empty if none defined</returns>
        protected static string GetDefaultExtension(string filter, int filterIndex = 1)
        {
            if (string.IsNullOrEmpty(filter))
                return string.Empty;

            string[] value = filter.Split('|');
            // Filter strings alternate description and mask, and FilterIndex counts from 1, so a
            // mask sits at an odd position. For index 2, (2-1)*2+1 gives 3, the fourth part.
            var index = ((filterIndex - 1) * 2) + 1;
            // An index of 0 or less, or one past the last filter, gives no extension instead of an
            // out-of-range error.
            if (index < 1 || index >= value.Length)
                return string.Empty;

            // assert the mask
            string mask = value[index].Split(';')[0].Trim();
            // get extension
            string defaultExt = Path.GetExtension(mask);
            // assert the default extension is a simple suffix and not a wildcard or an empty string
            return (defaultExt.IndexOf('*') < 0 ? defaultExt : string.Empty);
        }

        /// <summary>
        /// Gets the parent window for a dialog
        /// </summary>
        /// <param name="rootViewModel">The root view model</param>
        /// <param name="context">The context</param>
        /// <returns>Returns the parent window of a dialog based on the root view model and context</returns>
        protected Window GetDialogParent(object? rootViewModel, object? context)
        {
            Window? window = null;
            {
                var viewAware = rootViewModel as IViewAware;
                if (viewAware != null)
                {
                    var view = viewAware.GetView(context) as DependencyObject;
                    if (view != null)
                    {
                        // The dialog owner is the window that hosts the root view model's view. If
                        // none is found, the owner is inferred from the active windows.
                        window = global::DalroVio.Windows.VisualTreeHelper.FindParent<Window>(view, null, -1);
                    }
                }
            }
            return window ?? InferOwnerOf(null);
        }

        /// <summary>
        /// Opens a popup or a context menu for the specified view model, activating and deactivating the view model with it.
        /// </summary>
        /// <param name="viewModel">The related view model object</param>
        /// <param name="popupable">The UiElement to show</param>
        /// <param name="settings">Various settings</param>
        protected virtual void ShowPopupable(object viewModel, FrameworkElement popupable, global::System.Collections.Generic.IDictionary<global::System.String, global::System.Object>? settings = null)
        {
            // Settings are applied before the open handlers are hooked and before IsOpen is set,
            // so placement is fixed before the element is shown.
            EnsurePopupableSettings(popupable, settings);

            if (viewModel is ILocalized && !ConventionManager.HasBinding(popupable, Localization.CultureProperty))
            {
                popupable.SetBinding(Localization.CultureProperty, nameof(ILocalized.Culture));
            }

            var activable = viewModel as IActivate;
            var deactivable = viewModel as IDeactivate;

            {
                var contextmenu = popupable as ContextMenu;
                if (contextmenu != null)
                {
                    if (activable != null)
                        contextmenu.Opened += (_, __) => activable.Activate();
                    if (deactivable != null)
                        contextmenu.Closed += (_, __) => deactivable.Deactivate(true);

                    contextmenu.IsOpen = true;
                    return;
                }
            }
            {
                var popup = popupable as Popup;
                if (popup != null)
                {
                    if (activable != null)
                        popup.Opened += (_, __) => activable.Activate();
                    if (deactivable != null)
                        popup.Closed += (_, __) => deactivable.Deactivate(true);

                    popup.IsOpen = true;
                    return;
                }
            }

            // unrecognized, so log a warning
            Caliburn.Micro.LogManager.GetLog(GetType()).Warn(string.Format("The specified view {0} is not supported", popupable), new object[0]);
        }

        protected virtual SelectedPathDialogResult ShowPathDialog(object rootViewModel, SelectPathDialogOptions options, object context)
        {
            string filter = options.Filter ?? string.Empty;
            SelectedPathDialogResult? result = null;
            // The dialog runs on the UI thread and result is assigned inside that delegate. If the
            // delegate completes without setting it, the fallback below returns an empty,
            // cancelled result.
            Execute.OnUIThread(() =>
            {
                using (CursorHandler.SetCursor(System.Windows.Input.Cursors.Arrow))
                {
                    Window owner = this.GetDialogParent(rootViewModel, context);
                    // Any non-throwing mode in CreatePathDialog yields a FileDialog or a
                    // FolderBrowserDialog, so the default case guards against a new dialog type.
                    switch (CreatePathDialog(options))
                    {
                        case FileDialog fileDialog:
                        #region code
                        {
                            if (fileDialog.ShowDialog(owner).GetValueOrDefault())
                            {
                                result = new SelectedPathDialogResult(filter, fileDialog.FilterIndex, fileDialog.FileNames);
                            }
                            else
                            {
                                result = new SelectedPathDialogResult(filter);
                            }
                        }
                        break;
                        #endregion

                        case FolderBrowserDialog folderDialog:
                        #region code
                        {
                            if (folderDialog.ShowDialog(owner).GetValueOrDefault())
                            {
                                // A folder result reports filter index 0, since folder selection
                                // has no filter.
                                result = new SelectedPathDialogResult(filter, 0, new[] { folderDialog.SelectedPath });
                            }
                            else
                            {
                                result = new SelectedPathDialogResult(filter);
                            }
                        }
                        break;
                        #endregion

                        default:
                            throw new InvalidOperationException("Unable to show a dialog for mode " + options.Mode.ToString());
                    }
                }
            });

            return result ?? new SelectedPathDialogResult(filter);
        }

        protected virtual void ShowWindowDialog(Window window)
        {
            window.ShowDialog();
        }
        #endregion


        #region WindowManager<Window> Overrides
        /// <summary>
        /// See Caliburn.Micro.WindowManager.CreatePage
        /// </summary>
        public override System.Windows.Controls.Page CreatePage(object viewModel, object context)
        {
            var page =  base.CreatePage(viewModel, context);

            if (viewModel is ILocalized localized && !ConventionManager.HasBinding(page, Localization.CultureProperty))
            {
                page.SetBinding(Localization.CultureProperty, nameof(ILocalized.Culture));
            }

            return page;
        }

        #endregion

        #region Interface IWindowManager

        /// <summary>
		/// Shows a window modally for the specified model.
		/// </summary>
		/// <param name="viewModel">The view model</param>
        /// <param name="callback">To action to be executed at the show end.</param>
		/// <param name="context">The view context.</param>
		/// <param name="showAsDialog">Indicates whether or not to show the window as a dialog.</param>
        public void ShowWindowFromViewModel<T>(T viewModel, Action<T> callback = null, object context = null, bool showAsDialog = true)
        {
            ShowWindowFromViewModel<T>(null, viewModel, callback, context, showAsDialog);
        }

        public void ShowWindowFromViewModel<T>(object rootViewModel, T viewModel, Action<T> callback = null, object context = null, bool showAsDialog = true)
        {
            if (viewModel == null)
                return;

            Execute.OnUIThread(() =>
            {
                using (CursorHandler.SetCursor())
                {
                    // Windows are always created with isDialog true here, even when showAsDialog
                    // is false and the window is shown modelessly.
                    var window = CreateWindow(viewModel, true, context);

                    if (callback != null)
                    {
                        EventHandler closed = null;
                        // The handler removes itself before calling back, so the window keeps no
                        // reference to the callback once it has closed.
                        closed = (s, e) =>
                        {
                            if (s != null)
                                (s as Window)!.Closed -= closed;

                           callback.Invoke(viewModel);
                        };
                        window.Closed += closed;
                    }

                    var owner = GetDialogParent(rootViewModel, context);
                    // WPF throws if a window is made its own owner, so that case is only traced.
                    if (owner != window)
                    {
                        window.Owner = owner;
                    }
                    else
                    {
                        global::DalroVio.Diagnostics.Logging.LogManager.WriteTrace("Warning an attempt to set a window owner as itself happened");
                    }

                    if (showAsDialog)
                    {
                        // In dialog mode this call blocks until the window closes, which is why
                        // the message box and prompt methods can read their result right after
                        // showing.
                        ShowWindowDialog(window);
                    }
                    else
                    {
                        window.Show();
                    }
                }
            });
        }


        /// <summary>
        /// Shows a popup or a context menu for the specified view model.
        /// </summary>
        /// <param name="viewModel">The view model whose view has to be shown as a popup</param>
        /// <param name="context">The view context</param>
        /// <param name="settings">The properties to set on the popup</param>
        public override void ShowPopup(object viewModel, object? context = null, IDictionary<string, object?>? settings = null)
        {
            // Locate the view
            var popupable = EnsurePopupable(ViewLocator.LocateForModel(viewModel, null, context));
            // The binding and action target are set before opening, so handlers and bound values
            // work from the first frame.
            ViewModelBinder.Bind(viewModel, popupable, null);

            Caliburn.Micro.Message.SetHandler(popupable, viewModel);

            ShowPopupable(viewModel, popupable, settings);

            // Capturing the mouse lets a click outside reach the popup, so a StaysOpen=false popup
            // can dismiss itself.
            popupable.CaptureMouse();
        }

        /// <summary>
        /// Shows a <see cref="IAdvancedMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="viewModel">The view model to show</param>
        /// <param name="callback">The callback to invoke when the window is closed</param>
        public void ShowAdvancedMessageBox(object? rootViewModel, IAdvancedMessageBox viewModel, Action<IAdvancedMessageBox> callback, object context)
        {
            ShowWindowFromViewModel<IAdvancedMessageBox>(rootViewModel, viewModel, callback, context, true);
        }

        /// <summary>
        /// Shows a <see cref="IAdvancedMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        public void ShowAdvancedMessageBox(object? rootViewModel, string message, string title, AdvancedMessageBoxButton buttons, MessageBoxImage image, AdvancedMessageBoxResult defaultResult, Action<IAdvancedMessageBox> callback, object context)
        {
            ShowAdvancedMessageBox(rootViewModel, IoC.Get<CreateAdvancedMessageBox>().Invoke(message, title, buttons, image, defaultResult), callback, context);
        }

        /// <summary>
        /// Shows a <see cref="IAdvancedMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        public AdvancedMessageBoxResult ShowAdvancedMessageBox(object? rootViewModel, string message, string title, AdvancedMessageBoxButton buttons, MessageBoxImage image, AdvancedMessageBoxResult defaultResult, object context)
        {
            var dlg = IoC.Get<CreateAdvancedMessageBox>().Invoke(message, title, buttons, image, defaultResult);

            ShowAdvancedMessageBox(rootViewModel, dlg, null, context);

            // The result is read only after the modal window returns, since the dialog blocks
            // until it closes.
            return dlg.GetResult();
        }

        /// <summary>
        /// Shows a carded message box and returns its result
        /// </summary>
        /// <param name="title">The custom title (null for default one)</param>
        /// <param name="message">The primary message (null for default one)</param>
        /// <param name="subMessage">The submessage</param>
        public CardedMessageBoxResult ShowCardedMessageBox(string? title = null, string? message = null, string? subMessage = null, List<CardedMessageBoxCard>? cards = null, string? confirmButton = null, string? confirmedResult = null, string? cancelButton = null)
        {
            var vm = IoC.Get<CreateCardedMessageBox>().Invoke(title, message, subMessage, cards, confirmButton, confirmedResult, cancelButton);

            // The view model is shown as a modal window through the generic path, so its Result is
            // final when this returns.
            ShowViewFromViewModel(null, vm);

            return vm.Result;
        }

        /// <summary>
        /// Shows an image message box and returns its result
        /// </summary>
        public ImageMessageBoxResult ShowImageMessageBox(string message, string? title = null, string? subMessage = null, Brush? imageBrush = null, string? confirmButton = null, string? cancelButton = null)
        {
            var vm = IoC.Get<CreateImageMessageBox>().Invoke(message, title, subMessage, imageBrush, confirmButton, cancelButton);
            ShowViewFromViewModel(null, vm);

            return vm.Result;
        }

        /// <summary>
        /// Shows a popup that allows for a rich exception dialog
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <param name="title">An extra message</param>
        /// <param name="message">An extra message</param>
        public void ShowExceptionBox(Exception ex, string? title = null, string? message = null)
        {
            var vm = IoC.Get<CreateExceptionBox>().Invoke(ex, title, message);

            ShowWindowFromViewModel<IExceptionBox>(vm);
        }

        /// <summary>
        /// Shows a message box with an animated image and returns its result
        /// </summary>
        public CardedMessageBoxResult ShowGifMessageBox(string gifSource, string? title = null, string? message = null, string? confirmButton = null, string? confirmedResult = null, string? cancelButton = null, double gifWidth = double.NaN, double gifHeight = double.NaN, bool showXButton = true)
        {
            var vm = IoC.Get<CreateGifMessageBox>().Invoke(gifSource, title, message, confirmButton, confirmedResult, cancelButton, gifWidth, gifHeight, showXButton);
            ShowViewFromViewModel(null, vm);

            return vm.Result;
        }

        /// <summary>
        /// Shows a <see cref="IMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        public void ShowMessageBox(object? rootViewModel, string message, string? title, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult, Action<IMessageBox>? callback, object? context = null)
        {
            ShowMessageBox(rootViewModel, IoC.Get<CreateMessageBox>().Invoke(message, title, buttons, image, defaultResult), callback, context);
        }

        /// <summary>
        /// Shows a <see cref="IMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="message"></param>
        /// <param name="title"></param>
        public MessageBoxResult ShowMessageBox(object? rootViewModel, string message, string? title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK, object? context = null)
        {
            var dlg = IoC.Get<CreateMessageBox>().Invoke(message, title, buttons, image, defaultResult);

            ShowMessageBox(rootViewModel, dlg, null, context);

            return dlg.GetResult();
        }

        /// <summary>
        /// Shows a <see cref="IMessageBox"/>
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="viewModel">The view model to show</param>
        /// <param name="callback">The callback to invoke when the window is closed</param>
        public void ShowMessageBox(object? rootViewModel, IMessageBox viewModel, Action<IMessageBox>? callback = null, object? context = null)
        {
            ShowWindowFromViewModel<IMessageBox>(rootViewModel, viewModel, callback, context, true);
        }

        /// <summary>
        /// Shows a prompt box and returns the validated input
        /// </summary>
        public string ShowPromptBox(string message, string? title = null, PromptBox.PromptBoxOptions? options = null)
        {
            var vm = IoC.Get<CreatePromptBox>().Invoke(message, title, options);
            ShowWindowFromViewModel(vm);

            return vm.GetValidatedResult();
        }

        /// <summary>
        /// Shows the entity source finder as a dialog and returns the name picked in it
        /// </summary>
        public string ShowEntitySourceFinder(EntitySourceFinderMode mode, string selectedName, IEnumerable<string> excludedItems, string selectedParentName)
        {
            var vm = IoC.Get<CreateEntitySourceFinder>().Invoke();
            vm.Init(mode, excludedItems, selectedName, selectedParentName);
            ShowWindowFromViewModel(vm);

            return vm.Result;
        }

        /// <summary>
        /// Shows a file or folder selection dialog
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="options">The options</param>
        public SelectedPathDialogResult ShowSelectPathDialog(object? rootViewModel, SelectPathDialogOptions options, object? context = null)
        {
            return ShowPathDialog(rootViewModel, options, context);
        }

        /// <summary>
        /// Shows a view that is generic and not bound to a specific view model type
        /// </summary>
        /// <param name="viewModel">The bound view model</param>
        /// <param name="callback">To action to be executed at the show end.</param>
        /// <param name="context"></param>
        /// <param name="showAsDialog">Whether or not to show the window as a dialog.</param>
        public void ShowViewFromViewModel(object? rootViewModel, object viewModel, Action<object> callback = null, object context = null, bool showAsDialog = true)
        {
            ShowWindowFromViewModel(rootViewModel, viewModel, callback, context, showAsDialog);
        }

        public void ShowWindowSequence(object[] viewModels, bool areDialogs = false, object context = null)
        {
            // First() throws on an empty array. Each step shows one window, then recurses on the
            // remainder when that window closes.
            var first = viewModels.First();
            var window = CreateWindow(first, false, context);


            if (viewModels.Length > 1)
            {
                RoutedEventHandler loaded = null;
                loaded = (sender, args) =>
                {
                    var window = sender as Window;


                    window.Loaded -= loaded;
                    // An intermediate window is cleared as the main window so that closing it does
                    // not shut down an application that closes on main window close.
                    if (Application.Current.MainWindow == window)
                        Application.Current.MainWindow = null;

                    CancelEventHandler closing = null;
                    closing = (s, e) =>
                    {
                        var closingWindow = s as Window;
                        if (closingWindow != null)
                        {
                            // If an owned window is still active, closing is cancelled and retried
                            // once that child closes, so the next window does not open over an
                            // open child.
                            foreach (Window k in closingWindow.OwnedWindows)
                            {
                                if ((k as Window).IsActive == true)
                                {
                                    EventHandler ownedClosed = null;
                                    ownedClosed = (os, _) =>
                                    {
                                        if (os != null)
                                            (os as Window).Closed -= ownedClosed;

                                        closingWindow.Close();
                                    };

                                    k.Closed += ownedClosed;
                                    e.Cancel = true;
                                    return;
                                }
                            }

                            closingWindow.Closing -= closing;
                        }

                        // The rest of the sequence opens in the Closing handler, before the
                        // current window is gone. The areDialogs flag is only passed on and does
                        // not change how windows are shown.
                        ShowWindowSequence(viewModels.ToSubArray(1), areDialogs, context);
                    };
                    window.Closing += closing;


                };
                window.Loaded += loaded;
            }

            window.Show();
            // Only the first window shown while no main window is set becomes the main window.
            if (Application.Current.MainWindow == null)
                Application.Current.MainWindow = window;

            return;
        }
    }
    #endregion
}
