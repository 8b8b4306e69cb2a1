/*
 * Lets the user edit one app view's zone and sub-zone selection through a multi-selection patching
 * popup, and export that view as a PDF with a QR code. A lazily created singleton owns the popup,
 * and the popup's selection events are copied into the edited view's SelectedZones and
 * SelectedSubZones lists. EditItemsProperties picks the first AppView from the given items, clears
 * the popup and re-selects that view's stored zones, and only then exposes the view.
 * ExportToQRCodePDF asks for a save path and loads an embedded PDF template. It draws the QR code
 * (through drawQrCode) and the view name onto the first page and saves it, logging and reporting
 * any failure in a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Localization;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.MVVM.Windows.MessageBoxes;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using QRCoder;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    public class AppViewEditor : BaseProprtiesEditor
    {
        private static AppViewEditor m_instance;
        private AppView m_editingAppView;

        /// <summary>
        /// Created on the first read of Instance; with a private constructor this is the only way
        /// to obtain an editor, so every caller shares one popup and one edited view.
        /// </summary>
        public static AppViewEditor Instance => m_instance ?? (m_instance = new AppViewEditor());

        /// <summary>
        /// Editing app view
        /// </summary>
        public AppView EditingAppView
        {
            get { return m_editingAppView; }
            // Assigning the same instance (compared by reference) returns early and raises no
            // change notification.
            private set
            {
                if (ReferenceEquals(m_editingAppView, value))
                {
                    return;
                }
                m_editingAppView = value;
                NotifyOfPropertyChange(() => EditingAppView);
            }
        }
        
        public ZonesAndSubZonesPatchingViewModel ControlZonesPatchingPopup { get; }

        private AppViewEditor()
        {
            // Handlers are attached once here and stay attached for the singleton's lifetime.
            ControlZonesPatchingPopup = new ZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.MultipleSelectionMode);
            ControlZonesPatchingPopup.SelectedZonesChanged += ControlZonesPatchingPopup_SelectedZonesChanged;
            ControlZonesPatchingPopup.SelectedSubZonesChanged += ControlZonesPatchingPopup_SelectedSubZonesChanged;
        }

        /// <summary>
        /// Copies popup sub-zone selection changes into the edited view. While no view is edited,
        /// the null-conditional calls drop the change. AddIfNotExist keeps the list free of
        /// duplicates, and an unknown action throws.
        /// </summary>
        private void ControlZonesPatchingPopup_SelectedSubZonesChanged(object sender, SelectedSubZonesChangedEventArgs e)
        {
            switch (e.Action)
            {
                case PatchingSelectionAction.Select:
                    var editingAppView = EditingAppView;
                    editingAppView?.SelectedSubZones.AddIfNotExist(e.Item);
                    break;
                case PatchingSelectionAction.Deselect:
                    EditingAppView?.SelectedSubZones.Remove(e.Item);
                    break;
                case PatchingSelectionAction.DeselectAll:
                    EditingAppView?.SelectedSubZones.Clear();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same mirroring as for sub-zones, applied to the edited view's SelectedZones list.
        /// </summary>
        private void ControlZonesPatchingPopup_SelectedZonesChanged(object sender, SelectedZonesChangedEventArgs e)
        {
            switch (e.Action)
            {
                case PatchingSelectionAction.Select:
                    var editingAppView = EditingAppView;
                    editingAppView?.SelectedZones.AddIfNotExist(e.Item);
                    break;
                case PatchingSelectionAction.Deselect:
                    EditingAppView?.SelectedZones.Remove(e.Item);
                    break;
                case PatchingSelectionAction.DeselectAll:
                    EditingAppView?.SelectedZones.Clear();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void EditItemsProperties(IEnumerable items)
        {
            //Reset all references
            EditingAppView = null;

            // EditingAppView is already null here, so any selection events that ClearSelected or
            // the TrySelect calls raise find no edited view. They cannot empty or change the
            // stored lists of either the previous view or the new one.
            ControlZonesPatchingPopup.ClearSelected();
            // Only the first AppView among the items is edited. A null collection, or one with no
            // AppView, leaves nothing edited and the popup cleared.
            var editingAppView = items?.OfType<AppView>().FirstOrDefault();

            if (editingAppView == null)
            {
                EditingAppView = null;
                return;
            }

            ControlZonesPatchingPopup.TrySelect(editingAppView.SelectedZones);
            ControlZonesPatchingPopup.TrySelect(editingAppView.SelectedSubZones);
            // Exposed only after the popup mirrors its stored selection, so the view's own lists
            // are never rewritten by that restore.
            EditingAppView = editingAppView;
        }

        /// <summary>
        /// Writes a single-page PDF for the edited view. Cancelling the dialog or a missing
        /// template resource ends the method silently, without writing a file.
        /// </summary>
        public void ExportToQRCodePDF()
        {
            var saveDialogAction = IoC.Get<ShowSelectPathDialog>();
            // The suggested file name is the view's Name.
            var saveDialogResult = saveDialogAction(
                new SelectPathDialogOptions(SelectPathDialogMode.Save)
                {
                    Filter = "PDF file|*.pdf",
                    FileName = EditingAppView.Name
                });

            if (saveDialogResult.WasCanceled)
            {
                return;
            }
            
            var assembly = Assembly.GetExecutingAssembly();
            const string resourceName = "DalroVio.Audio.Extensions.InstallationViews.Resources.QRBase.pdf";
            // The template is embedded in this assembly under the fixed resource name.
            var resource = assembly.GetManifestResourceStream(resourceName);

            if (resource == null)
            {
                return;
            }

            try
            {
                // #3 Setup font resolver
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new WpFontResolver();
                }

                using (var document = PdfReader.Open(resource))
                {
                    // Open or create the first page
                    var page = document.PageCount == 0 ? document.AddPage() : document.Pages[0];

                    // Get an XGraphics object for drawing
                    using (var gfx = XGraphics.FromPdfPage(page))
                    {
                        // #0 Add 'project id'
                        var idEncoded = Convert.ToBase64String(
                            Encoding.UTF8.GetBytes(
                                "{ \"4221_ID\": \"" +
                                IoC.Get<IProvideProjectInfos>().ProjectId.ToString("N") +
                                "\", \"Id\": " + EditingAppView.Id + " }"));
                        
                        // #1 Create QR from base64 encoded string
                        var qrPayload = "https://vendor.example/syscontrolapp/?view=" + idEncoded;
                        // The payload is a small JSON object holding the project id in "N" format
                        // (32 hex digits, no hyphens) and the view Id, UTF-8 encoded, Base64
                        // encoded and appended as the view query value to a fixed address. The
                        // code is drawn into a 94-point square at a fixed position on the template
                        // page.
                        drawQrCode(gfx, qrPayload,
                            new XRect(249.5, 343, 94, 94));
                        
                        // #2 Write the surface text
                        var fontScreen = new XFont("Segoe WP", 14);
                        // The name is centred across the full page width in a box one font height
                        // tall, whose vertical centre is y = 504. For example, a font height of 16
                        // gives a box from 496 to 512.
                        gfx.DrawString(EditingAppView.Name,
                            fontScreen, XBrushes.White,
                            new XRect(0,
                                504 - fontScreen.Height / 2,
                                page.Width.Point,
                                fontScreen.Height),
                            XStringFormats.Center);
                        
                        
                        // Saving goes to the chosen path; the template stream is only read.
                        document.Save(saveDialogResult.SelectedPath);
                    }
                }

            }
            catch (Exception e)
            {
                // An exception from font setup, opening, drawing or saving is logged as a warning
                // and shown as an error box, and is not rethrown.
                LogManager.WriteWarning(e.GetLogMessage());
                IoC.
                    Get<IWindowManagerEx>().
                    ShowMessageBox(null,
                        LocalizationManager.GetResource<string>(TextKeysInstallationViews.QRExportFailedMsg),
                        LocalizationManager.GetResource<string>(AudioCommonTextKeys.Error), MessageBoxButton.OK,
                        MessageBoxImage.Error, MessageBoxResult.OK, callback: null);

            }
            finally
            {
                // The template stream is closed whether export succeeded or failed.
                resource.Close();
            }
        }

        /// <summary>
        /// Renders the payload as a QR code at error-correction level M inside bounds. The matrix
        /// is square, so the width alone sets the module size: a 94-point box with 29 rows gives
        /// about 3.24 points per module.
        /// </summary>
        private static void drawQrCode(XGraphics graphics, string payload, XRect bounds)
        {
            using (var qrGenerator = new QRCodeGenerator())
            {
                using (var qrCodeData = qrGenerator.CreateQrCode(payload, QRCodeGenerator.ECCLevel.M))
                {
                    var moduleMatrix = qrCodeData.ModuleMatrix;

                    var modules = moduleMatrix.Count;
                    var moduleSize = bounds.Width / modules;

                    // The white background is painted first, so light modules stay white whatever
                    // the template shows underneath.
                    graphics.DrawRectangle(XBrushes.White, bounds);

                    // All dark modules are collected into one path and filled with black in a
                    // single DrawPath call.
                    var pathData = new XGraphicsPath();

                    for (var y = 0; y < modules; y++)
                    {
                        var currentBitArray = moduleMatrix[y];

                        for (var x = 0; x < modules; x++)
                        {
                            if (currentBitArray[x])
                            {
                                pathData.AddRectangle(new XRect(bounds.X + x * moduleSize, bounds.Y + y * moduleSize,
                                    moduleSize, moduleSize));
                            }
                        }
                    }

                    graphics.DrawPath(XBrushes.Black, pathData);
                }
            }
        }
    }
}
