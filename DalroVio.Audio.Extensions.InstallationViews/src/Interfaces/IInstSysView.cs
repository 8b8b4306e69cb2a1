namespace DalroVio.Audio.Extensions.InstallationViews.Interfaces
{
    /// <summary>
    /// A view or control of the installation views that carries an id unique in its section.
    /// </summary>
    public interface IInstSysView
    {
        uint Id { get; }
    }
}
