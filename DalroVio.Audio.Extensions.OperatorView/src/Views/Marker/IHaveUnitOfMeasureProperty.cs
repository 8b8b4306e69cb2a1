using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that shows its value in a selectable unit.
    /// </summary>
    [Priority(9)]
    public interface IHaveUnitOfMeasureProperty : IAmToolProperty
    {
        string SelectedValue { get; set; }
    }
}
