/*
 * Provides the application's window manager: it opens windows, pages, modal message boxes, file
 * and folder pickers, and popups for view models, and it wires up localization, flow direction,
 * icons and activation for each. Message boxes and path pickers are modal, so their results and
 * callbacks are ready when the call returns. Each `ShowSelectPathDialog` overload gets or builds a
 * dialog view model, picks a concrete dialog from its mode, shows it against the window found by
 * `GetDialogParent`, and writes the outcome back into the view model. Popups go through
 * `EnsurePopupable`, then `EnsurePopupableSettings`, then `ShowPopupable`, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Caliburn.Micro;
using DalroVio.AutoUpdate;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using Armonia.UI.AcceptLicenseBox;
using Armonia.UI.LicenseBox;
using DalroVio.MVVM.Interfaces;
using View = Caliburn.Micro.View;
using DalroVio.Windows;
using DalroVio.Windows.AttachedBehaviours;
using DalroVio.Windows.Dialogs;
using DalroVio.Windows.Extensions;
using DalroVio.Controls.Converters;
using ArmoniaProManager.Properties;
using System.Windows.Data;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace ArmoniaProManager.Framework
{
    using Localization = DalroVio.Windows.AttachedBehaviours.Localization;

    /// <summary>
    /// Exported under both contracts, so importers of either the plain Caliburn interface or the
    /// extended one get this implementation.
    /// </summary>
    [Export(typeof(IWindowManager)), Export(typeof(IWindowManagerEx))]
    public class CustomWindowManager : WindowManagerEx, IWindowManagerEx
    {
        [ImportingConstructor]
        public CustomWindowManager()
        {
        }

        /// <summary>
        /// Copies each setting onto the popup or context menu by reflection, matching the key to a
        /// public property name; keys with no matching property are ignored. Only `Popup` and
        /// `ContextMenu` are handled, and any other element is left untouched.
        /// </summary>
        private static void EnsurePopupableSettings(UIElement popupable, IDictionary<string, object> settings = null)
        {
            Type objType;

            if (popupable is Popup)
            {
                Popup popup = popupable as Popup;
                if (settings != null)
                {
                    objType = popup.GetType();
                    foreach (KeyValuePair<string, object> kvp in settings)
                    {
                        PropertyInfo pi = objType.GetProperty(kvp.Key);
                        if (pi != null)
                        {
                            pi.SetValue(popup, kvp.Value, null);
                        }
                    }

                    // Defaults apply only to what the caller did not set. For example, settings
                    // holding just a `PlacementTarget` leave `Placement` at the control's own
                    // value, while empty or null settings open the popup at the mouse pointer.
                    if (!settings.ContainsKey("PlacementTarget") && !settings.ContainsKey("Placement"))
                    {
                        popup.Placement = PlacementMode.MousePoint;
                    }
                    if (!settings.ContainsKey("AllowsTransparency"))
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
            else if (popupable is ContextMenu)
            {
                ContextMenu contextMenu = popupable as ContextMenu;
                if (settings != null)
                {
                    objType = contextMenu.GetType();
                    foreach (var kvp in settings)
                    {
                        PropertyInfo pi = objType.GetProperty(kvp.Key);
                        // Unlike the popup branch, a setting whose assignment throws (for example
                        // a value of the wrong type) is skipped here, and the remaining settings
                        // are still applied.
                        try
                        {
                            if (pi != null)
                            {
                                pi.SetValue(contextMenu, kvp.Value, null);
                            }
                        }
                        catch (Exception) { }
                    }

                    if (!settings.ContainsKey("PlacementTarget") && !settings.ContainsKey("Placement"))
                    {
                        contextMenu.Placement = PlacementMode.MousePoint;
                    }
                }
                else
                {
                    contextMenu.Placement = PlacementMode.MousePoint;
                }
            }
        }

        /// <summary>
        /// Maps the view model's mode to a concrete dialog object. OpenFile and OpenFiles share one
        /// dialog and differ only in `Multiselect`, and a folder picker shows the display name as
        /// its title. Any other mode throws, before anything is shown.
        /// </summary>
        private static object CreateSelectPathDialog(ISelectPathDialog viewModel)
        {
            if (viewModel.Mode == SelectPathDialogMode.OpenFile || viewModel.Mode == SelectPathDialogMode.OpenFiles)
            {
                return new OpenFileDialog()
                {
                    Title = viewModel.DisplayName,
                    Multiselect = (viewModel.Mode == SelectPathDialogMode.OpenFiles),
                    Filter = viewModel.Filter,
                    FilterIndex = viewModel.FilterIndex,
                    FileName = viewModel.SelectedPath
                };
            }
            else if (viewModel.Mode == SelectPathDialogMode.SaveFile)
            {
                return new SaveFileDialog()
                {
                    Title = viewModel.DisplayName,
                    Filter = viewModel.Filter,
                    FilterIndex = viewModel.FilterIndex,
                    FileName = viewModel.SelectedPath
                };
            }
            else if (viewModel.Mode == SelectPathDialogMode.SelectFolder)
            {
                return new FolderBrowserDialog()
                {
                    Description = viewModel.DisplayName,
                    UseDescriptionForTitle = true,
                    SelectedPath = viewModel.SelectedPath
                };
            }
            else
            {
                throw new InvalidOperationException("Unsupported file path select dialog mode " + viewModel.Mode);
            }
        }

        /// <summary>
        /// Shows the view models one after another, each window opening when the previous one
        /// starts closing. For example, with [A, B, C], A is shown now, B when A closes and C when
        /// B closes; C gets no handlers because its array has length 1. An empty array makes
        /// `First()` throw.
        /// </summary>
        public void ShowWindowSequence(object[] viewModels, bool areDialogs = false, object context = null)
        {
            var viewModel = viewModels.First();
            var window = CreateWindow(viewModel, false, context);

            if (viewModels.Length > 1)
            {
                RoutedEventHandler loadedHandler = null;
                // Each handler unsubscribes itself on first use, so it runs exactly once and does
                // not hold the window.
                loadedHandler = (sender, args) =>
                    {
                        var w = (Window)sender;
                        w.Loaded -= loadedHandler;
                        // Stops a sequence window from being the application's main window, so
                        // closing it is not treated as the main window closing; under
                        // `ShutdownMode.OnMainWindowClose` that would end the application.
                        if (Application.Current.MainWindow == w)
                            Application.Current.MainWindow = null;
                        CancelEventHandler closingHandler = null;
                        closingHandler = (s, e) =>
                        {
                            var win = (Window)s;
                            win.Closing -= closingHandler;
                            // Recurses with the array minus its first element, so the chain ends
                            // once a single view model remains.
                            ShowWindowSequence(viewModels.ToSubArray(1), areDialogs, context);
                        };
                        ((Window)sender).Closing += closingHandler;
                    };
                window.Loaded += loadedHandler;
            }

            window.Show();
        }

        /// <summary>
        /// Shows the dialog modally against the inferred parent, records the outcome on the view
        /// model, and then runs the callback synchronously. A view that is not one of the three
        /// known dialog types throws.
        /// </summary>
        private void ShowSelectPathDialog(object rootViewModel, ISelectPathDialog viewModel, object view, Action<ISelectPathDialog> callback, object context)
        {
            var parent = GetDialogParent(rootViewModel, context);

            if (view is OpenFileDialog)
            {
                var dialog = (OpenFileDialog)view;
                var result = dialog.ShowDialog(parent);

                // The filter index is copied back even when the user cancels, so the view model
                // keeps the last filter chosen.
                viewModel.FilterIndex = dialog.FilterIndex;

                // A confirmed dialog hands over all selected names; a cancelled one sets a null
                // result.
                viewModel.SetResult(result.HasValue && result.Value ? dialog.FileNames : null);
                if (callback != null)
                    callback(viewModel);
                return;
            }
            else if (view is SaveFileDialog)
            {
                var dialog = (SaveFileDialog)view;
                var result = dialog.ShowDialog(parent);

                viewModel.FilterIndex = dialog.FilterIndex;

                viewModel.SetResult(result.HasValue && result.Value ? dialog.FileNames : null);
                if (callback != null)
                    callback(viewModel);
                return;
            }
            else if (view is FolderBrowserDialog)
            {
                var dialog = (FolderBrowserDialog)view;
                var result = dialog.ShowDialog(parent);

                // The folder picker has no filters, so the index is reset. Its result is always a
                // one-element array, whose element is null when the picker is cancelled.
                viewModel.FilterIndex = 0;
                viewModel.SetResult(new string[] { result.HasValue && result.Value ? dialog.SelectedPath : null });

                if (callback != null)
                    callback(viewModel);
                return;
            }

            throw new InvalidOperationException("Unable to show dialog view " + view);
        }

        /// <summary>
        /// Builds the message box as a dialog window and shows it modally. `ShowDialog` blocks
        /// until the box closes, so the callback (attached to `Closed`) runs before this method
        /// returns.
        /// </summary>
        public void ShowMessageBox(object rootViewModel, IMessageBox viewModel, Action<IMessageBox> callback = null, object context = null)
        {
            var window = CreateWindow(viewModel, true, context);

            if (callback != null)
            {
                EventHandler closedHandler = null;
                closedHandler = (s, e) =>
                {
                    var win = (Window)s;
                    win.Closed -= closedHandler;
                    callback(viewModel);
                };

                window.Closed += closedHandler;
            }

            var owner = GetDialogParent(rootViewModel, context);
            // A window cannot own itself; WPF throws if `Owner` is set to the same window. When
            // the inferred parent is this message box, it is left without an owner.
            window.Owner = owner == window ? null : owner;
            window.ShowDialog();
        }

        public void ShowMessageBox(object rootViewModel, string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK, Action<IMessageBox> callback = null, object context = null)
        {
            var viewModel = IoC.Get<CreateMessageBox>()(message, title, buttons, image, defaultResult);
            ShowMessageBox(rootViewModel, viewModel, callback, context);
        }

        /// <summary>
        /// Because the display is modal, `GetResult` reads the button the user pressed.
        /// </summary>
        public MessageBoxResult ShowMessageBox(object rootViewModel, string message, string title = null, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK, object context = null)
        {
            var viewModel = IoC.Get<CreateMessageBox>()(message, title, buttons, image, defaultResult);
            ShowMessageBox(rootViewModel, viewModel, null, context);
            return viewModel.GetResult();
        }


        public void ShowSelectPathDialog(object rootViewModel, ISelectPathDialog viewModel, Action<ISelectPathDialog> callback, object context = null)
        {
            var view = CreateSelectPathDialog(viewModel);
            ShowSelectPathDialog(rootViewModel, viewModel, view, callback, context);
        }

        public void ShowSelectPathDialog(object rootViewModel, SelectPathDialogMode mode, string title = null, string filter = null, Action<ISelectPathDialog> callback = null, object context = null)
        {
            var dialogViewModel = IoC.Get<CreateSelectPathDialog>()(mode, title, filter);
            ShowSelectPathDialog(rootViewModel, dialogViewModel, callback, context);
        }

        /// <summary>
        /// Returns null when the dialog was not confirmed or no path came back; otherwise it
        /// returns the selected paths.
        /// </summary>
        public string[] ShowSelectPathDialog(object rootViewModel, SelectPathDialogMode mode, string title = null, string filter = null, object context = null)
        {
            var viewModel = IoC.Get<CreateSelectPathDialog>()(mode, title, filter);

            ShowSelectPathDialog(rootViewModel, viewModel, null, context);

            var isActive = viewModel.Result;
            var selectedPaths = viewModel.SelectedPaths;

            if (!isActive.HasValue || !isActive.Value || !selectedPaths.Any())
                return null;

            return selectedPaths;
        }

        /// <inheritdoc />
        public void ShowViewFromViewModel(object rootViewModel, object viewModel, Action<object> callback, object context)
        {
        }

        public void ShowDesynchWindow(object rootViewModel, object item, string title = null)
        {
        }

        /// <inheritdoc />
        public MessageBoxResult ShowLoginBox()
        {
            return MessageBoxResult.None;
        }

        /// <inheritdoc />
        public LicenseBoxReturn ShowLicenseBox(out string unlockCode)
        {
            unlockCode = "";

            // No licence box here: nothing is authenticated
            return LicenseBoxReturn.NotAuthenticated;
        }

        /// <inheritdoc />
        public CheckLicenseBoxReturn ShowCheckLicenseBox()
        {
            CheckLicenseBoxReturn rtn = new CheckLicenseBoxReturn();

            return rtn;
        }

        /// <inheritdoc />
        public AcceptLicenseBoxReturn ShowAcceptNewLicenseBox()
        {
            return AcceptLicenseBoxReturn.Cancel;
        }


        /// <summary>
        /// Resolves the view for the view model, wraps it as needed, binds the view model to it,
        /// and opens it. Mouse capture is then given to the opened element.
        /// </summary>
        public override void ShowPopup(object viewModel, object context = null, IDictionary<string, object> settings = null)
        {
            var view = ViewLocator.LocateForModel(viewModel, null, context);
            var popupable = EnsurePopupable(view);
            ViewModelBinder.Bind(viewModel, popupable, null);
            ShowPopupable(viewModel, popupable, settings);
            popupable.CaptureMouse();
        }

        /// <summary>
        /// After the settings are applied, the view model's `Culture` drives the popup's
        /// localization unless a binding already exists. Activation is tied to the `Opened` event
        /// and deactivation with close to the `Closed` event, then the element is opened. An
        /// unsupported element type is only logged and never opened.
        /// </summary>
        protected virtual void ShowPopupable(object viewModel, FrameworkElement popupable, IDictionary<string, object> settings = null)
        {
            EnsurePopupableSettings(popupable, settings);

            var locVM = viewModel as ILocalized;
            if (locVM != null && !ConventionManager.HasBinding(popupable, Localization.CultureProperty))
            {
                // The path resolves against the `DataContext` that `ViewModelBinder.Bind` set,
                // which is the view model.
                popupable.SetBinding(Localization.CultureProperty, "Culture");
            }

            var activable = viewModel as IActivate;
            var deactivable = viewModel as IDeactivate;

            //if the popupable is a context menu
            if (popupable is ContextMenu)
            {
                var contextMenu = (ContextMenu)popupable;

                if (activable != null)
                    contextMenu.Opened += (s, e) => activable.Activate();

                if (deactivable != null)
                    contextMenu.Closed += (s, e) => deactivable.Deactivate(true);

                //finally, set the IsOpen to true
                contextMenu.IsOpen = true;
                return;
            }

            //if the popupable is a popup
            if (popupable is Popup)
            {
                var popup = (Popup)popupable;

                if (activable != null)
                    popup.Opened += (s, e) => activable.Activate();

                if (deactivable != null)
                    popup.Closed += (s, e) => deactivable.Deactivate(true);

                //finally, set the IsOpen to true
                popup.IsOpen = true;
                return;
            }

            LogManager.GetLog(GetType())
                 .Warn(string.Format("The specified view {0} is not supported", popupable));
        }


        /// <summary>
        /// Tries to locate the modal popup's parent window. If this fails, it attempts to locate the main app window.
        /// </summary>
        /// <param name="window">An optional locator element.</param>
        /// <returns>The popup's parent window.</returns>
        private Window GetParentWindow(Window window = null)
        {
            return InferOwnerOf(window);
        }

        /// <summary>
        /// Context menus and popups are returned as they are. Any other view becomes the child of a
        /// new popup that closes on an outside click and is marked as generated. A null view also
        /// takes this path and yields a popup with no child.
        /// </summary>
        protected FrameworkElement EnsurePopupable(UIElement view)
        {
            if (view is ContextMenu)
                return (ContextMenu)view;

            if (!(view is Popup))
            {
                var popup = new Popup { Child = view, StaysOpen = false };
                popup.SetValue(View.IsGeneratedProperty, true);
                return popup;
            }

            return (Popup)view;
        }

        /// <inheritdoc />
        public override Page CreatePage(object viewModel, object context)
        {
            var page = base.CreatePage(viewModel, context);

            var locVM = viewModel as ILocalized;
            if (locVM != null && !ConventionManager.HasBinding(page, Localization.CultureProperty))
            {
                page.SetBinding(Localization.CultureProperty, "Culture");
            }

            return page;
        }

        /// <inheritdoc />
        protected override Window CreateWindow(object viewModel, bool isDialog, object context)
        {
            // Adds bindings only where none exists, so bindings set in the view's XAML take
            // precedence. Localized view models drive both the window's culture and its flow
            // direction from `Culture`. View models with an image resource supply the window icon
            // through `ImageUri`.
            var window = base.CreateWindow(viewModel, isDialog, context);

            var locVM = viewModel as ILocalized;
            if (locVM != null)
            {
                if (!ConventionManager.HasBinding(window, Localization.CultureProperty))
                    window.SetBinding(Localization.CultureProperty, "Culture");

                // The converter turns the bound culture into a `FlowDirection`, so changing the
                // view model's culture also updates the layout direction.
                if (!ConventionManager.HasBinding(window, FrameworkElement.FlowDirectionProperty))
                    window.SetBinding(FrameworkElement.FlowDirectionProperty, new System.Windows.Data.Binding("Culture") { Converter = CultureToFlowDirectionConverter.Default });
            }

            var haveImgVM = viewModel as IHaveImageResource;
            if (haveImgVM != null && !ConventionManager.HasBinding(window, Window.IconProperty))
            {
                window.SetBinding(Window.IconProperty, new System.Windows.Data.Binding("ImageUri") { Converter = UriToImageSourceConverter.Default });
            }

            return window;
        }

        public AdvancedMessageBoxResult ShowAdvancedMessageBox(object rootViewModel, string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.Yes, System.Windows.MessageBoxImage image = System.Windows.MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.Yes, object context = null)
        {
            var viewModel = IoC.Get<CreateAdvancedMessageBox>()(message, title, buttons, image, defaultResult);
            ShowAdvancedMessageBox(rootViewModel, viewModel, null, context);
            return viewModel.GetResult();
        }

        public void ShowAdvancedMessageBox(object rootViewModel, string message, string title = null, AdvancedMessageBoxButton buttons = AdvancedMessageBoxButton.Yes, System.Windows.MessageBoxImage image = System.Windows.MessageBoxImage.Asterisk, AdvancedMessageBoxResult defaultResult = AdvancedMessageBoxResult.Yes, Action<IAdvancedMessageBox> callback = null, object context = null)
        {
            var viewModel = IoC.Get<CreateAdvancedMessageBox>()(message, title, buttons, image, defaultResult);
            ShowAdvancedMessageBox(rootViewModel, viewModel, callback, context);
        }

        /// <summary>
        /// Same flow as the `IMessageBox` overload: a modal dialog window, with an optional
        /// callback that runs once on `Closed`, before this method returns.
        /// </summary>
        public void ShowAdvancedMessageBox(object rootViewModel, IAdvancedMessageBox viewModel, Action<IAdvancedMessageBox> callback = null, object context = null)
        {
            var window = CreateWindow(viewModel, true, context);

            if (callback != null)
            {
                EventHandler closedHandler = null;
                closedHandler = (s, e) =>
                {
                    var win = (Window)s;
                    win.Closed -= closedHandler;
                    callback(viewModel);
                };

                window.Closed += closedHandler;
            }

            window.Owner = GetDialogParent(rootViewModel, context);
            window.ShowDialog();
        }

        /// <summary>
        /// Unlike the array overload, this version also checks for null paths. It always returns a
        /// result that carries the filter; the filter index and paths are added only for a
        /// confirmed, non-empty selection.
        /// </summary>
        SelectedPathDialogResult IWindowManagerEx.ShowSelectPathDialog(object rootViewModel, SelectPathDialogOptions options, object context)
        {
            var viewModel = IoC.Get<CreateSelectPathDialog>()(options.Mode, options.Title, options.Filter);

            ShowSelectPathDialog(rootViewModel, viewModel, null, context);

            var isActive = viewModel.Result;
            var selectedPaths = viewModel.SelectedPaths;

            if (!isActive.HasValue || !isActive.Value || selectedPaths == null || !selectedPaths.Any())
                return new SelectedPathDialogResult(viewModel.Filter);

            return new SelectedPathDialogResult(viewModel.Filter, viewModel.FilterIndex, selectedPaths);
        }

        /// <summary>
        /// Walks up from the root view model's view (for the given context) to its enclosing
        /// window. If the root is not view-aware or no window encloses its view, it falls back to
        /// `GetParentWindow`, which can also return null.
        /// </summary>
        private Window GetDialogParent(object rootViewModel, object context)
        {
            Window window = null;
            var rootVAWare = rootViewModel as IViewAware;

            if (rootVAWare != null)
                window = VisualTreeHelper.FindParent<Window>(rootVAWare.GetView(context) as DependencyObject);

            return window ?? GetParentWindow();
        }
    }
}
