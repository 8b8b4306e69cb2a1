/*
 * Adds, removes and exports equalizer curve files in the ManufacturerEqCategory that is the
 * DataContext, using three button handlers and the CurvesListBox selection. Add imports each
 * chosen file through IFileTypeManager under the "Input Equalizer" filter. It checks each file
 * against the FlexaViewModel model found up the visual tree and converts it when that model asks.
 * It limits the file's filter count and stores it in CurvesFiles under a unique name. Remove
 * deletes the selected curves by name, and Export writes one selected curve to a file or several
 * to a folder. Services come from Caliburn.Micro's IoC, so they must be registered before any
 * button is used.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.Extensions;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views;
using DalroVio.Collections.ObjectModel;
using DalroVio.Globalization;
using DalroVio.Images;
using DalroVio.IO;
using DalroVio.Windows;
using System.IO;
using Path = System.IO.Path;
using File = System.IO.File;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

public partial class ManufacturerEqCategoryControl : UserControl
{
    public ManufacturerEqCategoryControl()
    {
        InitializeComponent();
    }

    private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is not ManufacturerEqCategory category)
        {
            return;
        }

        // filterName both builds the dialog filter and selects the importer in TryImport, so the
        // two uses must keep the same string.
        var fileTypeManager = IoC.Get<IFileTypeManager>();
        var filterName = "Input Equalizer";
        var filter = fileTypeManager.GetDialogFilter(filterName, FileDialogType.Import);
        var result = IoC.Get<ShowSelectPathDialog>()(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.MultiFile)
        {
            Filter = filter
        });

        // The property pattern matches only a result that is not null and has WasCanceled false,
        // so a null result and a cancelled dialog both return here.
        if (result is not { WasCanceled: false })
            return;

        if (result.Paths.Count == 0)
        {
            MessageBox.Show("#no path");
            return;
        }

        // The Flexa model is found by walking up the visual tree to the enclosing FlexaView; if
        // there is none, or it has no model, nothing is imported.
        var flexaViewModel =
            VisualTreeHelper.FindParent<FlexaView>(this, null, -1)?.DataContext as FlexaViewModel;
        if (flexaViewModel is null)
            return;
        
        var flexa = flexaViewModel.Model;
        if (flexa is null) return;

        foreach (var path in result.Paths)
        {
            // A file counts as imported only when TryImport returns exactly true and gives a
            // non-null entity; false, null or a null entity all lead to the error message.
            if (fileTypeManager.TryImport(filterName, path,
                    out AudioSystemStatusEntity statusEntityDcmp) == true
                && statusEntityDcmp is not null)
            {
                if (!flexa.IsValidTarget(statusEntityDcmp, true))
                {
                    showImportErrorMessage(path);
                    continue;
                }

                // When ShouldConvert returns true it supplies the from and to mnemonics, and the
                // status is replaced by the converter's output; the null check below catches a
                // status that is missing after this step.
                if (flexa.ShouldConvert(statusEntityDcmp, out var fromMnemonic, out var toMnemonic))
                {
                    var converter = IoC.Get<IComponentContainerStatusConverter>();
                    statusEntityDcmp.Status = converter.Convert(statusEntityDcmp, fromMnemonic, toMnemonic);
                }

                if (statusEntityDcmp.Status is null)
                {
                    showImportErrorMessage(path);
                    continue;
                }

                statusEntityDcmp.Status.Id = "layers.0";
                // Filters are counted as registry keys that start with "filters": with
                // MaxFiltersCount 10, a file with 12 such keys is skipped with a message, while
                // one with exactly 10 is accepted.
                if (statusEntityDcmp.Status.Registry.Keys.Count(x => x.StartsWith("filters")) >
                    category.MaxFiltersCount)
                {
                    MessageBox.Show($"#too many filters in {path}");
                    continue;
                }

                // Clashing names get a numeric suffix: if "Bass" and "Bass_1" already exist, the
                // loop tries "Bass_1" and then stores the curve as "Bass_2"; "_" is used if
                // GetFileNameWithoutExtension returns null.
                var name = Path.GetFileNameWithoutExtension(path) ?? "_";
                var tmpName = name;
                var i = 1;
                while (category.CurvesFiles.ContainsKey(tmpName))
                {
                    tmpName = $"{name}_{i}";
                    i++;
                }

                category.CurvesFiles.Add(tmpName, new ManufacturerEqCurveFile(tmpName, statusEntityDcmp));
            }
            else
            {
                showImportErrorMessage(path);
            }
        }

        // Local function used by the three rejection paths (failed import, invalid target, missing
        // status); it fills the localized format with the file path and shows a modal error box,
        // after which the loop moves to the next path.
        void showImportErrorMessage(string filePath)
        {
            string message = string.Format(
                LocalizationManager.GetResource<string>(
                    AudioCommonTextKeys.CannotImportFileFormat), filePath);
            string title = LocalizationManager.GetResource<string>(
                AudioCommonTextKeys.ImportFailedExclamation);
            IoC.Get<IWindowManagerEx>().ShowMessageBox(null, message, title,
                MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);
        }
    }

    private void BtnRemove_OnClick(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is not ManufacturerEqCategory category)
        {
            return;
        }

        // ToList copies the selection first, so the loop does not depend on SelectedItems changing
        // while curves are removed from CurvesFiles.
        foreach (var selectedItem in this.CurvesListBox.SelectedItems.OfType<ManufacturerEqCurveFile>().ToList())
        {
            category.CurvesFiles.Remove(selectedItem.Name);
        }
    }

    private void BtnExport_OnClick(object sender, RoutedEventArgs e)
    {
        var itemsToBeExported = this.CurvesListBox.SelectedItems.OfType<ManufacturerEqCurveFile>().ToList();
        if (itemsToBeExported.Count == 0)
            return;

        // One selected curve asks for a target file and more than one asks for a target folder; an
        // empty selection has already returned above.
        var selectPathMode = itemsToBeExported.Count switch
        {
            1 => SelectPathDialog.SelectPathDialogMode.File,
            > 1 => SelectPathDialog.SelectPathDialogMode.Folder
        };
        var fileTypeManager = IoC.Get<IFileTypeManager>();
        var filterName = "Input Equalizer";
        var filter = fileTypeManager.GetDialogFilter(filterName, FileDialogType.Import);
        var result = IoC.Get<ShowSelectPathDialog>()(new SelectPathDialog.SelectPathDialogOptions(selectPathMode)
        {
            Filter = filter
        });

        if (result.WasCanceled)
            return;

        // Only the first returned path is used, whether it is the target file or the target
        // folder.
        var selectedPath = result.Paths.FirstOrDefault();
        if (selectedPath is null)
        {
            MessageBox.Show("#no paths selected");
            return;
        }

        if (selectPathMode == SelectPathDialog.SelectPathDialogMode.File)
        {
            // In single-file mode only the first selected curve's Status is written, to the exact
            // path the dialog returned.
            if (fileTypeManager.TryExport(filterName, selectedPath, itemsToBeExported[0].Status) != true)
            {
                MessageBox.Show("#export error");
                return;
            }
        }
        else
        {
            foreach (var item in itemsToBeExported)
            {
                // Each curve is written as its Name plus ".iqp" inside the folder. An existing
                // file is overwritten only if the user answers Yes, and a failed export is
                // reported before the loop moves to the next curve.
                var filePath = System.IO.Path.Combine(selectedPath, item.Name + ".iqp");
                if (File.Exists(filePath) &&
                    MessageBox.Show($"#File {filePath} already exist, override?", "#File already exist",
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                    continue;
                
                if (fileTypeManager.TryExport(filterName,
                        filePath, item.Status) != true)
                {
                    MessageBox.Show($"#export error for file {filePath}");
                }
            }
        }
    }
}
