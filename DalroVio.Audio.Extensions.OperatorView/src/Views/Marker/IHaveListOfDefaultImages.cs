using System;
using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that shows either an image file or one of the predefined images.
    /// </summary>
    [Priority(12)]
    public interface IHaveListOfDefaultImages : IAmToolProperty
    {
        Uri ImageUri { get; set; }

        DefaultImageItem SelectedDefaultImage { get; set; }
    }
}
