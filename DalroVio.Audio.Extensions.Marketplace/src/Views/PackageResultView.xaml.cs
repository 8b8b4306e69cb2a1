/*
 * Code-behind for the package result view that only loads its markup.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Extensions.Marketplace.Views;

public partial class PackageResultView
{
    public PackageResultView()
    {
        InitializeComponent();
    }
}
