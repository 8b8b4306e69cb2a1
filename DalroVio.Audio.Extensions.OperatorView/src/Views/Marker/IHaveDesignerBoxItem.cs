using DalroVio.Controls.Designer;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool shown in a box on the designer canvas.
    /// </summary>
    public interface IHaveDesignerBoxItem
    {
        DesignerBoxItem DesignerBoxItem { get; }
    }
}
