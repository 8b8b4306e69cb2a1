/*
 * Entity model with a unique id exposing a WPF layout orientation.
 */
namespace DalroVio.Entities.Windows.ActiveSpeakers
{
    public interface IActiveSpeakerModel : IEntityModel, IProvideUniqueId
    {
        System.Windows.Controls.Orientation Orientation { get; }
    }
}
