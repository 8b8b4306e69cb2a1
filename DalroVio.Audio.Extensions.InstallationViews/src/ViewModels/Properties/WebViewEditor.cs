using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Caliburn.Micro;
using PdfSharp.Fonts;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Exceptions;
using DalroVio.Audio.Extensions.InstallationViews.Models;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.IO;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.Utilities;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    ///     Edit several properties of selected <see cref="WebView" />.
    /// </summary>
    public class WebViewEditor : BaseProprtiesEditor
    {
        #region ~~~~~ FIELDS

        /// <summary>
        /// Lazily created without locking, like the other editor, so it should only be accessed
        /// from the UI thread.
        /// </summary>
        private static WebViewEditor m_instance;

        private WebView m_editingWebView;

        private ViewportDevice m_selectedViewportDevice;

        private Orientation m_selectedViewportOrientation;

        #endregion

        #region ~~~~~ PROPERTIES

        /// <summary>
        ///     Get the singleton of <see cref="WebViewEditor" />.
        /// </summary>
        public static WebViewEditor Instance
        {
            get { return m_instance ?? (m_instance = new WebViewEditor()); }
        }

        /// <summary>
        ///     Gets or sets the editing web view.
        /// </summary>
        /// <value>
        ///     The editing web view.
        /// </value>
        public WebView EditingWebView
        {
            get { return m_editingWebView; }
            private set
            {
                if (m_editingWebView == value)
                {
                    return;
                }

                m_editingWebView = value;
                // Runs before the property notification, so device and orientation already match
                // the new view when bindings reread EditingWebView.
                editingViewChanged();
                NotifyOfPropertyChange(() => EditingWebView);
            }
        }

        /// <summary>
        ///     Gets or sets the selected viewport device.
        /// </summary>
        /// <value>
        ///     The selected viewport device.
        /// </value>
        public ViewportDevice SelectedViewportDevice
        {
            get { return m_selectedViewportDevice; }
            set
            {
                if (m_selectedViewportDevice == value)
                {
                    return;
                }

                m_selectedViewportDevice = value;
                NotifyOfPropertyChange(() => SelectedViewportDevice);
            }
        }

        /// <summary>
        ///     Gets or sets the selected viewport orientation.
        /// </summary>
        /// <value>
        ///     The selected viewport orientation.
        /// </value>
        public Orientation SelectedViewportOrientation
        {
            get { return m_selectedViewportOrientation; }
            set
            {
                if (m_selectedViewportOrientation == value)
                {
                    return;
                }

                m_selectedViewportOrientation = value;
                NotifyOfPropertyChange(() => SelectedViewportOrientation);
            }
        }

        /// <summary>
        ///     Gets the available viewport devices.
        /// </summary>
        /// <value>
        ///     The available viewport devices.
        /// </value>
        public BindableCollection<ViewportDevice> AvailableViewportDevices { get; private set; }

        /// <summary>
        ///     Gets the available viewport orientations.
        /// </summary>
        /// <value>
        ///     The available viewport orientations.
        /// </value>
        public BindableCollection<Orientation> AvailableViewportOrientations { get; private set; }

        /// <summary>
        ///     Gets the available background color types.
        /// </summary>
        /// <value>
        ///     The available background color types.
        /// </value>
        public BindableCollection<BackgroundColorType> AvailableBackgroundColorTypes { get; private set; }

        /// <summary>
        ///     Gets the available background image streches.
        /// </summary>
        /// <value>
        ///     The available background image streches.
        /// </value>
        public BindableCollection<BackgroundImageStrech> AvailableBackgroundImageStreches { get; private set; }

        #endregion

        private WebViewEditor()
        {
            AvailableViewportDevices =
                new BindableCollection<ViewportDevice>(Enum.GetValues(typeof(ViewportDevice)).Cast<ViewportDevice>());
            AvailableViewportOrientations =
                new BindableCollection<Orientation>(
                    Enum.GetValues(typeof(Orientation)).Cast<Orientation>());
            AvailableBackgroundColorTypes =
                new BindableCollection<BackgroundColorType>(
                    Enum.GetValues(typeof(BackgroundColorType)).Cast<BackgroundColorType>());
            AvailableBackgroundImageStreches =
                new BindableCollection<BackgroundImageStrech>(
                    Enum.GetValues(typeof(BackgroundImageStrech)).Cast<BackgroundImageStrech>());
        }

        #region ~~~~~ METHODS

        /// <summary>
        ///     Edits the items properties.
        /// </summary>
        /// <param name="items">The items.</param>
        public override void EditItemsProperties(IEnumerable items)
        {
            var webView = items?.OfType<WebView>().FirstOrDefault();

            if (webView == null)
            {
                EditingWebView = null;
                return;
            }

            EditingWebView = webView;
        }

        private void editingViewChanged()
        {
            if (m_editingWebView == null)
            {
                return;
            }

            // Only the selector values are copied here. The view's viewport size is changed when a
            // drop-down closes.
            SelectedViewportDevice = m_editingWebView.ViewportSize.Device;
            SelectedViewportOrientation = EditingWebView.ViewportSize.Orientation;
        }

        /// <summary>
        ///     Handlers the close event of viewport size device drop down.
        /// </summary>
        public void ViewportSizeDevice_OnDropDownClosed()
        {
            // Assumes a web view is being edited; if EditingWebView is null this throws a
            // NullReferenceException.
            if (SelectedViewportDevice == EditingWebView.ViewportSize.Device)
            {
                return;
            }

            // A custom device keeps the current width and height and only forces the orientation
            // to horizontal. There is no default entry to read from for it.
            if (m_selectedViewportDevice == ViewportDevice.Custom)
            {
                EditingWebView.ViewportSize.Device = m_selectedViewportDevice;
                EditingWebView.ViewportSize.Orientation = Orientation.Horizontal;
                return;
            }

            // Any other device replaces the width, height and orientation with that device's
            // default. The orientation selector is then synced to match.
            var defaultVpSize = getDefaultVieportSize();
            EditingWebView.ViewportSize.Device = defaultVpSize.Device;
            EditingWebView.ViewportSize.Height = defaultVpSize.Height;
            EditingWebView.ViewportSize.Width = defaultVpSize.Width;
            EditingWebView.ViewportSize.Orientation = defaultVpSize.Orientation;
            SelectedViewportOrientation = EditingWebView.ViewportSize.Orientation;
        }

        /// <summary>
        ///     Handlers the close event of viewport size orientation drop down.
        /// </summary>
        public void ViewportSizeOrientation_OnDropDownClosed()
        {
            // A custom viewport has no default size to rotate, so orientation changes are not
            // applied to it.
            if (SelectedViewportOrientation == EditingWebView.ViewportSize.Orientation ||
                EditingWebView.ViewportSize.Device == ViewportDevice.Custom)
            {
                return;
            }

            var defaultVpSize = getDefaultVieportSize();

            // The chosen orientation is compared with the device default: if it matches, the
            // default width and height are used, otherwise they are swapped. For example, a 375 by
            // 812 default becomes 812 by 375.
            if (SelectedViewportOrientation == defaultVpSize.Orientation)
            {
                EditingWebView.ViewportSize.Width = defaultVpSize.Width;
                EditingWebView.ViewportSize.Height = defaultVpSize.Height;
            }
            else
            {
                // Inverted
                EditingWebView.ViewportSize.Width = defaultVpSize.Height;
                EditingWebView.ViewportSize.Height = defaultVpSize.Width;
            }

            EditingWebView.ViewportSize.Orientation = SelectedViewportOrientation;
        }

        /// <summary>
        /// Looks up the default for the selected device, not for the view's current device. A
        /// device with no entry in ViewportSize.Available throws
        /// ViewportSizeDefaultNotFoundException.
        /// </summary>
        private ViewportSize getDefaultVieportSize()
        {
            if (!ViewportSize.Available.TryGetValue(m_selectedViewportDevice, out var vpSize))
            {
                throw new ViewportSizeDefaultNotFoundException(
                    "Viewport size device default value not found", m_selectedViewportDevice);
            }

            return vpSize;
        }

        /// <summary>
        ///     Selects an image file.
        /// </summary>
        public void ChangeImage()
        {
            var result = Caliburn.Micro.IoC.Get<ShowSelectPathDialog>().Invoke(
                new SelectPathDialogOptions(SelectPathDialogMode.File)
                {
                    Filter =
                        "Images (*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG|All files (*.*)|*.*",
                    Title = "Select an Image"
                }
            );

            // Cancelling leaves the current background image as it is.
            if (result.WasCanceled)
            {
                return;
            }

            // Make a copy of the image in temp folder so the old selected image isn't changed
            var destFilePath = TempManager.GetUniqueTempFileName(Path.GetExtension(result.SelectedPath));
            // A unique temporary name is used, so the copy never overwrites an earlier copy. The
            // source file stays untouched.
            File.Copy(result.SelectedPath, destFilePath, true);

            // The page then points at the temporary copy instead of the file the user picked.
            EditingWebView.CurrentPage.BackgroundImage.ImageSource = destFilePath;
        }

        /// <summary>
        ///     Opens the viewport information browser.
        /// </summary>
        public void OpenViewportInfoBrowser()
        {
            LinkOpener.TryOpenLink("https://yesviz.com/viewport/");
        }
        #endregion
    }

    /// <summary>
    ///     Font resolver that resolves every typeface to the embedded Segoe WP font.
    /// </summary>
    internal sealed class WpFontResolver : IFontResolver
    {
        /// <summary>
        /// The face name returned by ResolveTypeface. Every family, bold or italic request resolves
        /// to it.
        /// </summary>
        private const string SegoeWpFaceName = "SegoeWP";

        #region IFontResolver Members

        /// <summary>
        ///     Gets the font.
        /// </summary>
        /// <param name="faceName">Name of the face.</param>
        /// <returns></returns>
        public byte[] GetFont(string faceName)
        {
            // The faceName is ignored, so whatever face PDFsharp asks for, it gets the same
            // embedded font bytes.
            return PdfSharp.WPFonts.FontDataHelper.SegoeWP;
        }

        /// <summary>
        ///     Resolves the typeface.
        /// </summary>
        /// <param name="familyName">Name of the family.</param>
        /// <param name="isBold">if set to <c>true</c> [is bold].</param>
        /// <param name="isItalic">if set to <c>true</c> [is italic].</param>
        /// <returns></returns>
        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(SegoeWpFaceName);
        }

        #endregion
    }
}
