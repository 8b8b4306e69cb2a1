using DalroVio.Audio.Extensions.OperatorView.Services;
using System;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that shows an image from a file.
    /// </summary>
    [Priority(11)]
    public interface IHaveUri : IAmToolProperty
    {
        Uri ImageUri { get; set; }
    }
}
