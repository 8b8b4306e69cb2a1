namespace DalroVio.Audio.Extensions.InstallationViews.Interfaces
{
    /// <summary>
    /// One pane of the installation views designer (web views, app views).
    /// </summary>
    public interface IInstallationViewsSection
    {
        void Reset();
    }
}
