using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that shows an advanced group with a choice of its controls.
    /// </summary>
    [Priority(19)]
    public interface IAmAdvancedGroup : IAmToolProperty
    {
        bool ShowDelay { get; set; }

        bool ShowFader { get; set; }

        bool ShowGain { get; set; }

        bool ShowMagnifier { get; set; }

        bool ShowMute { get; set; }
    }
}
