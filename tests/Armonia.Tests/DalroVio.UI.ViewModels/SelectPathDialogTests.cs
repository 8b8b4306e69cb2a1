using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using DalroVio.MVVM;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.UI.ViewModels.Dialogs;
using Xunit;

namespace Armonia.Tests.DalroVioUIViewModels
{
    public class SelectPathDialogTests
    {
        // The window managers take the dialog from IoC as the exported CreateSelectPathDialog
        // delegate, the way the bootstrapper's GetInstance binds an exported static method.
        private static CreateSelectPathDialog ExportedFactory()
        {
            using var container = new CompositionContainer(new TypeCatalog(typeof(SelectPathDialog)));
            var export = container.GetExportedValues<object>(AttributedModelServices.GetContractName(typeof(CreateSelectPathDialog))).Single();
            return (CreateSelectPathDialog)((ExportedDelegate)export).CreateDelegate(typeof(CreateSelectPathDialog));
        }

        [Fact]
        public void ExportedFactory_MakesDialog_WhoseResultFollowsThePickedPaths()
        {
            ISelectPathDialog dialog = ExportedFactory()(SelectPathDialogMode.OpenFiles, "Open presets", "Presets|*.xpr");

            Assert.Equal(SelectPathDialogMode.OpenFiles, dialog.Mode);
            Assert.Equal("Open presets", dialog.DisplayName);
            Assert.Equal("Presets|*.xpr", dialog.Filter);
            Assert.Null(dialog.Result);
            Assert.Null(dialog.SelectedPath);

            dialog.SetResult("a.xpr", "b.xpr");
            Assert.True(dialog.Result);
            Assert.Equal(new[] { "a.xpr", "b.xpr" }, dialog.SelectedPaths);
            Assert.Equal("a.xpr", dialog.SelectedPath);

            // A cancelled picker hands back null: no paths, and a false result.
            dialog.SetResult(null);
            Assert.False(dialog.Result);
            Assert.Empty(dialog.SelectedPaths);
            Assert.Null(dialog.SelectedPath);
        }

        [Fact]
        public void SelectedPaths_AreCopied_AndAnEmptyPathClearsTheSelection()
        {
            var dialog = new SelectPathDialog(SelectPathDialogMode.SaveFile) { SelectedPath = "out.xpr" };

            var paths = dialog.SelectedPaths;
            paths[0] = "changed";
            Assert.Equal(new[] { "out.xpr" }, dialog.SelectedPaths);

            dialog.SelectedPath = string.Empty;
            Assert.Empty(dialog.SelectedPaths);

            dialog.SelectedPaths = null;
            Assert.Empty(dialog.SelectedPaths);
        }
    }
}
