namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportCheckChangeTab
    {
        bool CanChangeTab();
    }
}
