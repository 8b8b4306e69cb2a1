namespace DalroVio.Audio.Extensions.HealthPlus.Interfaces
{
    /// <summary>
    /// Something a health page can show in its details area (HealthPlusModel.SelectedDetails): it is
    /// told when it is shown and when it is taken away.
    /// </summary>
    public interface IDetailsActivable
    {
        void OnDetailsActivated();

        void OnDetailsDeactivated();
    }
}
