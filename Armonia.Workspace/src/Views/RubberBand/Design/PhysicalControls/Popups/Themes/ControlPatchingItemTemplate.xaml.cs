/*
 * Loads a control patching item template from its XAML and also exposes one shared, lazily created
 * instance.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Common.Windows.Validators;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups.Themes;
public partial class ControlPatchingItemTemplate
{
    private static ControlPatchingItemTemplate m_istance;
    /// <summary>
    /// The first read builds the object, and later reads return that same object.
    /// </summary>
    public static ControlPatchingItemTemplate Istance => m_istance ?? (m_istance = new ControlPatchingItemTemplate());

    public ControlPatchingItemTemplate()
    {
        InitializeComponent();
    }
}
