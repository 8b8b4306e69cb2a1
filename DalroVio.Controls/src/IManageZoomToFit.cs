using System.Windows.Input;

namespace DalroVio.Controls
{
    /// <summary>
    /// A zoomable target an <see cref="AdvancedZoomControl"/> can ask to fit its content.
    /// </summary>
    public interface IManageZoomToFit
    {
        /// <summary>
        /// Fits the content into the visible area, changing <see cref="Zoom"/>.
        /// </summary>
        ICommand FitZoomCommand { get; }

        /// <summary>
        /// The current zoom factor (1 = 100 %).
        /// </summary>
        double Zoom { get; }
    }
}
